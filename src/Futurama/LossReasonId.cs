namespace Alsanor.Futurama
{
    /// <summary>
    /// Why a round was lost. Quit means the player gave up.
    /// </summary>
    public enum LossReasonId
    {
        OutOfMoves,
        ClimberReachedTop,
        OutOfHitpoints,
        NoMovePossible,
        Quit
    }
}
