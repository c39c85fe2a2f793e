/*
 * StrangeIoC signal with no arguments, used only as a notification.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class ActivateTileClearBoostSignal : Signal { }
}
