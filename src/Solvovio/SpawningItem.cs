/*
 * Describes one spawnable item with its type, weight and hitpoints read from JSON, and maps each
 * type to a single-character config code through itemTypes. Update takes a running total and
 * returns it increased by the item's probability, storing the new total in accumulatedProbability.
 * Calling it over items with weights 30, 50 and 20, starting from 0, gives 30, 80 and 100. A type
 * missing from itemTypes leaves the item untouched and returns the total unchanged.
 */
using System.Collections.Generic;
using System.Text;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    public class SpawningItem
    {
        public const string TYPE_KEY = "t";
        public const string HITPOINTS_KEY = "hp";
        public const string PROBABILITY_KEY = "p";

        public SpawningItemType type;
        public int probability;
        public int hitpoints;
        public string configItemType;

        public int accumulatedProbability;

        public SpawningItem()
        {
            // Update overwrites this with 0 when the hp key is absent, so the default of 1
            // survives only for items that were never updated or have an unmapped type.
            this.hitpoints = 1;
        }

        /// <summary>
        /// The codes are case sensitive, so "s" and "S" name different types.
        /// </summary>
        public static Dictionary<SpawningItemType, string> itemTypes = new Dictionary<SpawningItemType, string>()
        {
            { SpawningItemType.Bullet, "s" },
            { SpawningItemType.Bomb, "b" },
            { SpawningItemType.Rainbow, "r" },
            { SpawningItemType.BulletStar, "S" },
            { SpawningItemType.BulletBomb, "Z" },
            { SpawningItemType.DoubleBomb, "B" },
            { SpawningItemType.RainBomb, "Y" },
            { SpawningItemType.RainBullet, "X" },
            { SpawningItemType.DoubleRainbow, "R" },
            { SpawningItemType.Layered, "=" },
            { SpawningItemType.IronLayered, "I" },
            { SpawningItemType.Cage, "#" },
            { SpawningItemType.Spider, "~" },
            { SpawningItemType.Viral, "V" },
            { SpawningItemType.Dirt, "d" },
            { SpawningItemType.Climber, "c" },
            { SpawningItemType.CannonGem, "g" },
            { SpawningItemType.Ingredient1, "!" },
            { SpawningItemType.Ingredient2, "|" },
            { SpawningItemType.Ingredient3, ":" },
            { SpawningItemType.AttackDrone, "A" },
            { SpawningItemType.Key, "k" },
            { SpawningItemType.Marmalade, "m" }
        };

        public int Update(JSONNode data, int cummulativeProbablility)
        {
            var typeString = data.GetString(TYPE_KEY, null);
            var type = EnumUtils.ParseEnum<SpawningItemType>(typeString);

            var configType = string.Empty;
            if (itemTypes.TryGetValue(type, out configType))
            {
                this.type = type;
                this.configItemType = configType;
                this.probability = data.GetInt(PROBABILITY_KEY, 0);
                this.hitpoints = data.GetInt(HITPOINTS_KEY, 0);

                cummulativeProbablility += this.probability;
                accumulatedProbability = cummulativeProbablility;
            }

            return cummulativeProbablility;
        }

        /// <summary>
        /// Writes the enum name rather than the config code; configItemType and
        /// accumulatedProbability are not included.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            var serializedData = new Dictionary<string, object>();

            serializedData.Add(TYPE_KEY, this.type.ToString());
            serializedData.Add(HITPOINTS_KEY, this.hitpoints);
            serializedData.Add(PROBABILITY_KEY, this.probability);

            return serializedData;
        }
    }
}
