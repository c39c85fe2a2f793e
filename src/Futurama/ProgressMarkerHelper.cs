/*
 * Maps a BoostType to its progress marker for three stages: introduction, unlock and gift. The
 * three switches cover different sets of boosts. Any boost without a case gets string.Empty, so
 * callers need to test for an empty result before using it as a marker.
 */
namespace Alsanor.Futurama
{
    public static class ProgressMarkerHelper
    {
        /// <summary>
        /// Only PrechargeCompanion, SuperDroneBulletBombRainbow and ColorSort have introduction
        /// markers. TileClear, Hailstorm and SuperDroneDelivery fall through to string.Empty here,
        /// even though they have unlock and gift markers.
        /// </summary>
        public static string GetMarkerForBoostIntroduction(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_INTRODUCED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_INTRODUCED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_INTRODUCED;
                default:
                    return string.Empty;
            }
        }

        public static string GetMarkerForBoostUnlocked(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_UNLOCKED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_UNLOCKED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_UNLOCKED;
                case BoostType.TileClear:
                    return ProgressMarker.TILE_CLEAR_UNLOCKED;
                case BoostType.Hailstorm:
                    return ProgressMarker.HAILSTORM_UNLOCKED;
                case BoostType.SuperDroneDelivery:
                    return ProgressMarker.SUPER_DRONE_DELIVERY_UNLOCKED;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Covers the same six boosts as GetMarkerForBoostUnlocked. A new boost needs a case in
        /// each method that should track it, since the default gives no marker rather than an
        /// error.
        /// </summary>
        public static string GetMarkerForBoostGifted(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.PrechargeCompanion:
                    return ProgressMarker.COMPANION_PRECHARGE_GIFTED;
                case BoostType.SuperDroneBulletBombRainbow:
                    return ProgressMarker.SPAWN_BULLET_BOMB_RAINBOW_GIFTED;
                case BoostType.ColorSort:
                    return ProgressMarker.COLOR_SORT_GIFTED;
                case BoostType.TileClear:
                    return ProgressMarker.TILE_CLEAR_GIFTED;
                case BoostType.Hailstorm:
                    return ProgressMarker.HAILSTORM_GIFTED;
                case BoostType.SuperDroneDelivery:
                    return ProgressMarker.SUPER_DRONE_DELIVERY_GIFTED;
                default:
                    return string.Empty;
            }
        }
	}
}
