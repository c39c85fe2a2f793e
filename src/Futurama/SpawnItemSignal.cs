/*
 * StrangeIoC signal that passes an int and an Entity to listeners.
 */
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
	public class SpawnItemSignal : Signal<int, Entity> { }
}
