using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries the index of the tapped board cell.
    /// </summary>
    public class HandleTapInputSignal : Signal<int> { }
}
