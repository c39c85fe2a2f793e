/*
 * StrangeIoC signal that passes a ReturnValue<bool> holder to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CheckWinningConditionsSignal : Signal<ReturnValue<bool>> { }
}
