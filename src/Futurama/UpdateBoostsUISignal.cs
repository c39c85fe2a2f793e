using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    /// Signal to update ui after successful purchase
    public class UpdateBoostsUISignal : strange.extensions.signal.impl.Signal<BoostType>
    {
    } 
}
