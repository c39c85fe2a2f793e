/*
 * Contract for one parameterless call that refreshes authentication and returns nothing.
 */
namespace Alsanor.Futurama
{
    public interface IAuthUtil
    {
        void RefreshAuthentication();
    }
}
