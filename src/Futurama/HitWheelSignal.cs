/*
 * StrangeIoC signal that passes a HitWheelData object to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HitWheelSignal : Signal<HitWheelData> { }
}
