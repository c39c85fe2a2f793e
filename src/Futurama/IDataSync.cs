/*
 * Exposes one settable flag that switches data syncing on or off.
 */
namespace Alsanor.Futurama
{
    public interface IDataSync
    {
        bool active { get; set; }
    }
}
