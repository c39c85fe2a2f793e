/*
 * Provides updateable boost settings with one BoostConfig per BoostType. It also looks up the
 * boosts unlocked at a world and level, and the config that FindNewBoostForLevel returns for that
 * level.
 */
namespace Alsanor.Futurama
{
    using System.Collections.Generic;

    public interface IBoostsConfig : IUpdateable
    {
        BoostConfig GetConfig(BoostType type);
        IDictionary<BoostType, BoostConfig> boosts { get; }
        List<BoostConfig> GetUnlockedBoosts(int worldIndex, int levelIndex);
        BoostConfig FindNewBoostForLevel(int worldIndex, int levelIndex);
    }
}
