/*
 * Signal carrying a round result and an int score to its listeners.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class HandleMatchEndSignal : strange.extensions.signal.impl.Signal<LastRoundStatistics.Result, int>
    {
    }
}
