/*
 * StrangeIoC signal that passes a single BoostType to its listeners.
 */
using strange.extensions.signal.impl;

namespace Alsanor.Futurama
{
    public class ShowPreGameBoostBannerSignal : Signal<BoostType> { }
}
