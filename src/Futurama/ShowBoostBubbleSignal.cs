/*
 * Signal carrying a visibility flag and a BoostType, as BoostBubbleMediator consumes it.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ShowBoostBubbleSignal : Signal<bool, BoostType> { }
}
