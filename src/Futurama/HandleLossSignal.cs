/*
 * StrangeIoC signal that passes a LossReasonId value to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleLossSignal : Signal<LossReasonId> { }
}
