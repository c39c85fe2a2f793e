using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries the x and y of a board cell, then its index. BoardMediator hands them to the view.
    /// </summary>
    public class AddTouchColliderSignal : Signal<float, float, int> { }
}
