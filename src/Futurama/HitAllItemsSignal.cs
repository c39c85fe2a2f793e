/*
 * StrangeIoC signal that passes one Entitas Entity to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HitAllItemsSignal : Signal<Entitas.Entity> { }
}
