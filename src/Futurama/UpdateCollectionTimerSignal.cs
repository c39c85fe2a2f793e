/*
 * Parameterless StrangeIoC signal; its listeners receive no arguments.
 */
namespace Alsanor.Futurama
{
    public class UpdateCollectionTimerSignal : strange.extensions.signal.impl.Signal
    {
    }
}
