namespace Alsanor.Futurama
{
    /// <summary>
    /// One transition of the UI flow. It fires on the managed view event named eventId, while the
    /// screen screenId is shown (any screen when screenId is null), and leads to finalState (the
    /// flow's defaultFinalState when null). See UIFlow for the forms finalState takes.
    /// </summary>
    public class UITransition
    {
        public string eventId { get; set; }

        public string screenId { get; set; }

        public string finalState { get; set; }
    }
}
