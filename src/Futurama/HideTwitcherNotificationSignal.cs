/*
 * Parameterless StrangeIoC signal; the listeners added to it run on dispatch.
 */
namespace Alsanor.Futurama
{
    public class HideTwitcherNotificationSignal : strange.extensions.signal.impl.Signal
    {
    }
}
