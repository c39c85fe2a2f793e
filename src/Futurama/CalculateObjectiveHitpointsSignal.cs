/*
 * StrangeIoC signal that passes a ReturnValue<int> holder to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CalculateObjectiveHitpointsSignal : Signal<ReturnValue<int>> { }
}
