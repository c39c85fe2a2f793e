/*
 * StrangeIoC signal that passes a ReturnValue<bool> holder to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HandleClimbingSignal : Signal<ReturnValue<bool>> { }
}
