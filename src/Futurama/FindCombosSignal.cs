using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The combo list to fill, the indices to search around, then whether to stop at the first combo.
    /// </summary>
    public class FindCombosSignal : Signal<IList<Combo>, IList<int>, bool> { }
}
