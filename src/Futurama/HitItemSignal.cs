/*
 * StrangeIoC signal that passes an Entity and a bool to listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    public class HitItemSignal : Signal<Entity, bool> { }
}
