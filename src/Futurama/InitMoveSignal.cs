using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Takes no arguments. Sent once a swap has been accepted.
    /// </summary>
    public class InitMoveSignal : Signal { }
}
