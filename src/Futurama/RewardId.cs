namespace Alsanor.Futurama
{
    /// <summary>
    /// Prizes of the ad wheel, the diamond wheel and rewarded videos. Parsed by name from the
    /// prize "type" key. None means no reward.
    /// </summary>
    public enum RewardId
    {
        None,
        Cash,
        Lives,
        UnlimitedLives,
        Spheroboom,
        Doomlivery,
        FishyMeal,
        Doomba,
        Superslurm,
        BoosterPack,
        FreeCashSpin,
        RegularPack,
        PremiumPack,
        CardCommon,
        CardUncommon,
        CardRare,
        CardVeryRare,
        CardLegendary,
        UnlimitedFishyMeal,
        UnlimitedSuperSlerm,
        UnlimitedCompulseez
    }
}
