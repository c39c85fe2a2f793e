/*
 * Signal with a bool holder. The parameterless Dispatch supplies a fresh holder itself.
 */
namespace Alsanor.Futurama
{
    public class RefreshUserSignal : strange.extensions.signal.impl.Signal<ReturnValue<bool>>
    {
        public void Dispatch()
        {
            Dispatch (new ReturnValue<bool> ());
        }
    }
}
