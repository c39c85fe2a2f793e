/*
 * Signal carrying a ReturnValue<ColorId> holder and a list of ints.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class SolveColorsSignal : Signal<ReturnValue<ColorId>, List<int>> { }
}
