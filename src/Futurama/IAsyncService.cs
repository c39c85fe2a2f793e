/*
 * Serves as the base contract for services that expose a settable ServiceState.
 */
namespace Alsanor.Futurama
{
    using strange.extensions.injector.api;
    using strange.extensions.dispatcher.eventdispatcher.api;

    public interface IAsyncService
    {
        ServiceState state { get; set; }
    }
}
