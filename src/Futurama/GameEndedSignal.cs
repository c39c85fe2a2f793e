/*
 * Parameterless StrangeIoC signal that carries no data to its listeners.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class GameEndedSignal : strange.extensions.signal.impl.Signal
    {
    }
}
