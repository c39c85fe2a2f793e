/*
 * Signal carrying a ReturnValue of an int list, an int list, a color list and an int.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class CreateMatchSignal : Signal<ReturnValue<List<int>>, List<int>, List<ColorId>, int> { }
}
