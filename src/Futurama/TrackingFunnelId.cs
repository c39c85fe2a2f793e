namespace Alsanor.Futurama
{
    /// <summary>
    /// Funnel steps. The name is sent as the funnel name, so it is written as tracked.
    /// </summary>
    public enum TrackingFunnelId
    {
        game_started
    }
}
