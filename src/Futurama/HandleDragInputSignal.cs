using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries the origin and target cells of a drag on the board.
    /// </summary>
    public class HandleDragInputSignal : Signal<PairData> { }
}
