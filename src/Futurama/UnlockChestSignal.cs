/*
 * Signal carrying a ColorId, an int and a float to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class UnlockChestSignal : Signal<ColorId, int, float> { }
}
