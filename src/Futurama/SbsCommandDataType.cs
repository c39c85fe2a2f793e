namespace Alsanor.Futurama
{
    /// <summary>
    /// Server commands of the command bucket. Parsed by name from each command's "name" key.
    /// </summary>
    public enum SbsCommandDataType
    {
        AddCurrency,
        SetCurrency,
        AddLives,
        SetLives,
        SetCompanionChargeMultiplier,
        UnlockLevel,
        AddUnlimitedLives,
        ResetPlayerProgress,
        AddBoosters,
        AddCard
    }
}
