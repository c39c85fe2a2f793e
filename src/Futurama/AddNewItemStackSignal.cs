using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The cell index that gets a new stack of entities, one per layer.
    /// </summary>
    public class AddNewItemStackSignal : Signal<int> { }
}
