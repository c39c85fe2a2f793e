/*
 * Parameterless StrangeIoC signal that carries no payload to its listeners.
 */
namespace Alsanor.Futurama
{
    public class InitFirstSessionSignal : strange.extensions.signal.impl.Signal
    {
    }
}
