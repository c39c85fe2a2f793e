namespace Alsanor.Futurama
{
    /// <summary>
    /// The phases of a round that IGamePhases enters, roughly in the order a move passes through
    /// them, then the pauses and the end of the round.
    /// </summary>
    public enum PhaseType
    {
        ReceivingInput,
        ActivatingCompanion,
        RenderMagneto,
        PostMoveActions2,
        PostMoveActions4,
        BuyBoost,
        Pausing,
        WaitToStartLastHurrah,
        Losing
    }
}
