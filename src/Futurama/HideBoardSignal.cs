/*
 * StrangeIoC signal that passes a single bool to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HideBoardSignal : Signal<bool> { }
}
