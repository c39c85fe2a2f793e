/*
 * Signal carrying an int list, a bool and a HitNeighbors.Mode value.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class HitNeighborsSignal : Signal<IList<int>, bool, HitNeighbors.Mode> { }
}
