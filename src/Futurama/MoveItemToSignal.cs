using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// Carries one item move; several moves need several dispatches.
    /// </summary>
    public class MoveItemToSignal : Signal<MoveItemData> { }
}
