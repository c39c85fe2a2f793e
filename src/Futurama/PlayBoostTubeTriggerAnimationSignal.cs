/*
 * StrangeIoC signal passing one BoostType value to its listeners.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class PlayBoostTubeTriggerAnimationSignal : strange.extensions.signal.impl.Signal<BoostType>
    {
    }
}
