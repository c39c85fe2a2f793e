/*
 * Exposes the authentication state, takes a user-sync signal, and can be reset.
 */
namespace Alsanor.Futurama
{
    public interface ISbsCoreService
    {
        AuthState state { get; }
		SyncUserSignal syncUser {set; }

		void Reset();
    }
}
