/*
 * Provides default level settings and default layer grids, keyed by the names in ConfigLayerId, as
 * static dictionaries built once on first use. Both fields are readonly only as references. The
 * dictionaries and matrices inside are mutable and shared, so a caller that edits them changes the
 * defaults for every later user.
 */
using Newtonsoft.Json;
using Alsanor.Futurama.Config;
using System.Collections.Generic;


namespace Alsanor.Futurama
{
    public class LevelDefault
    {
        /// <summary>
        /// Values are boxed as object, so readers must cast to the stored type: int for the
        /// numbers, including itemSpawnPercentages, and bool for superMergingEnabled.
        /// </summary>
        public static readonly Dictionary<string, object> Values = new Dictionary<string, object> ()
            {
                {"maxMoves", 0},
                {"superMergingEnabled", true},
                {"acsMin", 0},
                {"acsMax", 0},
                {"itemSpawnMax", 0},
                {"itemSpawnMin", 0},
                {"itemSpawnPercentages", 0}
            }; 
   
        /// <summary>
        /// Every grid is a 7 by 11 LevelMatrix filled with one character, taken with [0] from a
        /// one-character symbol string. Types, hitpoints, options and connections are filled with
        /// '-', and colors with '?'. The items and covers layers carry a connections grid that
        /// fields lack.
        /// </summary>
        public static readonly Dictionary<string, Dictionary<string, LevelMatrix>> Layers = new Dictionary <string, Dictionary<string,LevelMatrix>>()
            {
                {
                    ConfigLayerId.FIELDS,
                    new Dictionary <string, LevelMatrix>()
                        {
                            {ConfigLayerId.TYPES, new LevelMatrix (7, 11, ConfigFieldType.EMPTY[0])},
                            {ConfigLayerId.HITPOINTS, new LevelMatrix (7, 11, ConfigFieldType.EMPTY[0])},
                            {ConfigLayerId.OPTIONS, new LevelMatrix (7, 11, ConfigFieldType.EMPTY[0])},
                            {ConfigLayerId.COLORS, new LevelMatrix (7, 11, ConfigItemType.RANDOM_COLOR[0])}
                        }
                },
                {
                    ConfigLayerId.ITEMS,
                    new Dictionary <string, LevelMatrix>()
                        {
                            {ConfigLayerId.TYPES, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {ConfigLayerId.HITPOINTS, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {ConfigLayerId.COLORS, new LevelMatrix (7, 11, ConfigItemType.RANDOM_COLOR[0])},
                            {ConfigLayerId.OPTIONS, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {"connections", new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])}
                        }
                },
                {
                    ConfigLayerId.COVERS,
                    new Dictionary <string, LevelMatrix>()
                        {
                            {ConfigLayerId.TYPES, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {ConfigLayerId.HITPOINTS, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {ConfigLayerId.OPTIONS, new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])},
                            {ConfigLayerId.COLORS, new LevelMatrix (7, 11, ConfigItemType.RANDOM_COLOR[0])},
                            {"connections", new LevelMatrix (7, 11, ConfigCoverType.EMPTY[0])}
                        }
                },
            };
    }
}
