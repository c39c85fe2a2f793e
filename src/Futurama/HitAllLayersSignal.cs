/*
 * StrangeIoC signal that passes an int and a bool to listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HitAllLayersSignal : Signal<int, bool> { }
}
