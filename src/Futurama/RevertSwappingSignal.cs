using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Takes no arguments. Sent when a swap is rejected.
    /// </summary>
    public class RevertSwappingSignal : Signal { }
}
