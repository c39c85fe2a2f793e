/*
 * Parameterless StrangeIoC signal; a dispatch passes nothing to its listeners.
 */
namespace Alsanor.Futurama
{
    public class GameWonSignal: strange.extensions.signal.impl.Signal
    {
    }
}
