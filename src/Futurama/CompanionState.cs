namespace Alsanor.Futurama
{
    /// <summary>
    /// The companion's life in a round: it waits, charges until Ready, is Activated by the player
    /// and Running while it acts, then cools down. Lose is its state when the round is lost.
    /// </summary>
    public enum CompanionState
    {
        Waiting,
        Charging,
        Ready,
        Activated,
        Running,
        Cooldown,
        Lose
    }
}
