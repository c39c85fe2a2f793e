/*
 * Parameterless StrangeIoC signal; listeners react when it is dispatched.
 */
namespace Alsanor.Futurama
{
	public class CurrentLevelIndexChangedSignal: strange.extensions.signal.impl.Signal
    {
	}
}
