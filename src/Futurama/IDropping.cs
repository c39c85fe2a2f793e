/*
 * Exposes one settable flag for whether new items should spawn.
 */
namespace Alsanor.Futurama
{
    public interface IDropping
    {
        bool shouldSpawn { get; set; }
    }
}
