/*
 * StrangeIoC signal passing a single BoostType value to its listeners.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class SetBoostPurchaseTypeSignal : strange.extensions.signal.impl.Signal<BoostType>
    {
    } 
}
