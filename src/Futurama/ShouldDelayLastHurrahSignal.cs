namespace Alsanor.Futurama
{
    /// Determines if the last hurrah animation should delayed because of a background event is running.
    public class ShouldDelayLastHurrahSignal: strange.extensions.signal.impl.Signal<ReturnValue<bool>>
    {
    }
}
