/*
 * Signal passing a status holder that a listener can fill for the dispatcher.
 */
namespace Alsanor.Futurama
{
    public class GetAdSpinStatusSignal : strange.extensions.signal.impl.Signal<ReturnValue<GetAdSpinStatus.Status>>
    {
    }
}
