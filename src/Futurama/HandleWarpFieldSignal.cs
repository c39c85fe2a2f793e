/*
 * StrangeIoC signal that passes a ReturnValue<bool> holder to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
	public class HandleWarpFieldSignal : Signal<ReturnValue<bool>> { }
}
