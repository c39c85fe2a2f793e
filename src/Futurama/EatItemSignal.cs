/*
 * StrangeIoC signal that passes an EatItemOptions object to its listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class EatItemSignal : Signal<EatItemOptions> { }
}
