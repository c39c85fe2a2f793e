namespace Alsanor.Futurama
{
    /// <summary>
    /// One transition of the UI flow. It fires on the managed view event named eventId.
    /// </summary>
    public class UITransition
    {
        public string eventId { get; set; }
    }
}
