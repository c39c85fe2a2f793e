namespace Alsanor.Futurama
{
    using System.Collections.Generic;
    using Alsanor.Foundation.Json;
    using Alsanor.Utils;

    /// <summary>
    /// The "game_boosts" config: a list with one entry per boost. Introduction levels are global
    /// level indices, so world 0, level 0 is 1.
    /// </summary>
    public class BoostsConfig : IBoostsConfig
    {
        private const string KEY_TYPE = "type";
        private const string KEY_CONTEXT = "context";
        private const string KEY_INTRODUCTION_LEVEL = "introductionLevel";
        private const string KEY_GIFT_AMOUNT = "giftAmount";
        private const string KEY_PACKAGES = "packages";
        private const string KEY_AMOUNT = "amount";
        private const string KEY_PRICE = "price";
        private const string KEY_DISCOUNT = "discount";

        public BoostsConfig()
        {
            boosts = new Dictionary<BoostType, BoostConfig>();
        }

        public IDictionary<BoostType, BoostConfig> boosts { get; private set; }

        /// <summary>
        /// Null when the boost is not configured.
        /// </summary>
        public BoostConfig GetConfig(BoostType type)
        {
            BoostConfig config;
            boosts.TryGetValue(type, out config);
            return config;
        }

        /// <summary>
        /// The boosts introduced at or before the given level, in config order.
        /// </summary>
        public List<BoostConfig> GetUnlockedBoosts(int worldIndex, int levelIndex)
        {
            int globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, levelIndex);
            var unlocked = new List<BoostConfig>();
            foreach (var config in boosts.Values)
            {
                if (config.introductionLevel <= globalLevelIndex)
                {
                    unlocked.Add(config);
                }
            }
            return unlocked;
        }

        /// <summary>
        /// The boost introduced exactly at the given level, or null. With several, the first in
        /// config order.
        /// </summary>
        public BoostConfig FindNewBoostForLevel(int worldIndex, int levelIndex)
        {
            int globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, levelIndex);
            foreach (var config in boosts.Values)
            {
                if (config.introductionLevel == globalLevelIndex)
                {
                    return config;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds every boost from the list; a later entry of the same type replaces an earlier
        /// one.
        /// </summary>
        public void Update(JSONNode data)
        {
            boosts.Clear();
            foreach (var node in data.AsCollection())
            {
                var config = new BoostConfig();
                config.type = EnumUtils.ParseEnum<BoostType>(node.GetString(KEY_TYPE));
                config.context = EnumUtils.ParseEnum<BoostContext>(node.GetString(KEY_CONTEXT));
                config.introductionLevel = node.GetInt(KEY_INTRODUCTION_LEVEL);
                config.giftAmount = node.GetInt(KEY_GIFT_AMOUNT);

                var packages = new List<BoostConfig.Package>();
                var packageNodes = node.GetCollection(KEY_PACKAGES);
                if (packageNodes != null)
                {
                    foreach (var packageNode in packageNodes)
                    {
                        packages.Add(new BoostConfig.Package
                        {
                            amount = packageNode.GetInt(KEY_AMOUNT),
                            price = packageNode.GetInt(KEY_PRICE),
                            discount = packageNode.GetInt(KEY_DISCOUNT)
                        });
                    }
                }
                config.packages = packages.ToArray();

                boosts[config.type] = config;
            }
        }
    }
}
