using System.Collections.Generic;
using strange.extensions.signal.impl;
using Entitas;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The cell index, one entity per layer, then whether to animate the init.
    /// </summary>
    public class InitBoardItemStackSignal : Signal<int, IDictionary<LayerId, Entity>, bool> { }
}
