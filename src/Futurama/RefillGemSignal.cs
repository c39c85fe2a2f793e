/*
 * StrangeIoC signal that passes one Entitas Entity to its listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class RefillGemSignal : Signal<Entity> { }
}
