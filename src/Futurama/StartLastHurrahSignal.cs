namespace Alsanor.Futurama
{
    // START OF LAST HURRAH
    public class StartLastHurrahSignal : strange.extensions.signal.impl.Signal
    {
    }
}
