/*
 * Level catalogue: Update takes the world list, level index tables can be read for all worlds or
 * one, levels are fetched from config by world plus index or name, and the current world and level
 * are selected by index or world id and read back through the current properties.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Futurama.Parser;

namespace Alsanor.Futurama
{
    using KeyIndex = IDictionary<string, int>;

    public interface ILevelDataProvider
    {
        List<string> worlds { get; }
        string currentWorldId { get; }
        int currentWorldIndex { get; }
        int currentLevelIndex { get; }
        int currentGlobalLevelIndex { get; }
        WorldLevelPair currentWorldLevel { get; }

        ILevel currentLevel { get; }
        void Update(IList<World> worldsList);
        List<LevelIndexItem> GetLevelIndexTable();
        List<LevelIndexItem> GetLevelIndexTable(string world);

        ILevel GetLevelFromConfig(string world, int index);
        ILevel GetLevelFromConfig(string world, string levelName);

        void SetCurrentLevel(int index);
        /// <summary>
        /// SetCurrentWorld accepts either an int index or a string world id.
        /// </summary>
        void SetCurrentWorld(int index);
        void SetCurrentWorld(string world);
    }
}
