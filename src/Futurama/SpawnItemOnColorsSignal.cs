/*
 * Signal carrying a ReturnValue<ColorId>, a string, an int list and an int.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class SpawnItemOnColorsSignal : Signal<ReturnValue<ColorId>, string,
            List<int>, int> { }
}
