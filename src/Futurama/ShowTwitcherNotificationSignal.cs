/*
 * StrangeIoC signal handing a TwitchBase instance to its listeners on dispatch.
 */
namespace Alsanor.Futurama
{
    public class ShowTwitcherNotificationSignal : strange.extensions.signal.impl.Signal<TwitchBase>
    {
    }
}
