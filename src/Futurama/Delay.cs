namespace Alsanor.Futurama
{
    /// <summary>
    /// A delay in seconds. Under CId.ItemEventsBaseDelay it is added to each event queued with
    /// ItemEvents.Event.AddBaseDelay.
    /// </summary>
    public class Delay
    {
        public float delay;
    }
}
