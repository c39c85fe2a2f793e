using Alsanor.Futurama;
using Alsanor.Utils;

namespace Alsanor.Futurama
{

    /// Data-signal issued by GameMessageMediator once it decides to show a new GameMessage.
    public class ShowGameMessageSignal : strange.extensions.signal.impl.Signal<GameMessageType, int>
    {
    }
}
