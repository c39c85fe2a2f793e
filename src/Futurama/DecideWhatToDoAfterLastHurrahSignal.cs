/*
 * Parameterless StrangeIoC signal, dispatched without data to its listeners.
 */
namespace Alsanor.Futurama
{
    public class DecideWhatToDoAfterLastHurrahSignal : strange.extensions.signal.impl.Signal
    {
    } 
}
