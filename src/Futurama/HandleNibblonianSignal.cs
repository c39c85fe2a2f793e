using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Dispatched once per move, when the board has settled after the swap.
    /// </summary>
    public class HandleNibblonianSignal : Signal { }
}
