namespace Alsanor.Futurama
{
    /// <summary>
    /// The phases of a round that IGamePhases enters, roughly in the order a move passes through
    /// them, then the pauses and the end of the round.
    /// </summary>
    public enum PhaseType
    {
        ReceivingInput,
        Swapping,
        ActivatingCompanion,
        RenderCompanionActivation,
        ActivatingBoost,
        RenderMagneto,
        HandleItems,
        Scoring,
        RenderDissolving,
        Cleanup,
        RenderRefilling,
        RenderBoosts,
        PostMoveActions1,
        PostMoveActions2,
        PostMoveActions3,
        PostMoveActions4,
        BuyBoost,
        Pausing,
        WaitToStartLastHurrah,
        Losing
    }
}
