namespace Alsanor.Solvovio
{
    /// <summary>
    /// Whether a boost is chosen before the round (Pregame) or used during it (InGame).
    /// </summary>
    public enum BoostContext
    {
        Pregame,
        InGame
    }
}
