/*
 * StrangeIoC signal that passes a single int to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HandleTileClearBoostSignal : Signal<int> { }
}
