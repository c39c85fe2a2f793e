namespace Alsanor.Futurama
{
    /// <summary>
    /// Boosts. User data, configs and server commands name them, so the names must stay; the
    /// in-round boosts start at 1 because their bubble icons are indexed by value minus one.
    /// </summary>
    public enum BoostType
    {
        None = 0,
        TileClear,
        Hailstorm,
        SuperDroneDelivery,
        ItemSwap,
        SuperDroneBulletBombRainbow,
        PrechargeCompanion,
        ColorSort,
        ExtraMoves,
        ClimberContinue,
        RainbowDaysEvent
    }
}
