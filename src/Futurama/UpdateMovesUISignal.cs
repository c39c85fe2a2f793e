/*
 * StrangeIoC signal that passes a single float to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class UpdateMovesUISignal : Signal<float> { }
}
