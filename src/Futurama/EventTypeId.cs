namespace Alsanor.Futurama
{
    /// <summary>
    /// Timed event types. Parsed by name from the event's "type" key. None means no event runs.
    /// </summary>
    public enum EventTypeId
    {
        None,
        ShorterLivesRefillDuration,
        DoubleAdSpinReward,
        DoubleCollectionRewards,
        DoubleCards,
        MoreCardsPerDay,
        DoubleExtraMoves,
        ExtraMoves,
        DoubleCompanionCharge,
        BoomBoomBombs,
        UeberDoomlivery,
        DoubleMeal,
        RainbowDays,
        HurrahMoreScore
    }
}
