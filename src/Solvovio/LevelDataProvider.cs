/*
 * Maps between world/level pairs and a one-based global level number, using a sparse table of
 * per-world level counts, and tracks the current world and level. Update stores the known world
 * ids. SetCurrentWorld picks one of them and caches its level index table. SetCurrentLevel then
 * loads that level from the "levels_<world>" config through the live entries of the
 * "levels_<world>_index" config, and reports the pair to progressive settings. The world list must
 * be non-empty before currentWorldId or GetLevelIndexTable() is used, since currentWorldId indexes
 * the list directly with currentWorldIndex, which is 0 until SetCurrentWorld runs.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// One entry of a world's level index config; liveIndex is its position among live entries, or
    /// -1 for an entry that is not live.
    /// </summary>
    public class LevelIndexItem
    {
        public string name;
        public bool   isLive;
        public int    liveIndex;
    }

    public class LevelDataProvider : ILevelDataProvider
    {
        protected const string ISLIVE = "isLive";
        protected const string NAME    = "name";

        protected const string BASE_NAME_WORLD = "world";
        protected const string JSON_FILE_EXTENSION = ".json";

        /// <summary>
        /// Each key is a world index from which a level count applies until the next key: world 0
        /// has 6 levels, world 1 has 19, worlds 2 through 12 have 25, and world 13 onward have 50.
        /// </summary>
        private static Dictionary<int, int> worldLevels = new Dictionary<int, int>
        {
            {  0, 6 },
            {  1, 19 },
            {  2, 25 },
            { 13, 50 }
        };

        #region Static Functions
        /// <summary>
        /// Sums the level counts of every world before worldIndex and adds levelIndex + 1, giving a
        /// one-based number. TryGetValue leaves worldLevel at 0 for worlds missing from the table,
        /// so offset carries the last count found, and the i = -1 pass adds nothing. Example: world
        /// 2, level 3 gives 6 + 19 + 4 = 29, and world 0, level 0 gives 1.
        /// </summary>
        public static int CalculateGlobalLevelIndex(int worldIndex, int levelIndex)
        {
            if (worldIndex < 0 || levelIndex < 0)
            {
                return -1;
            }

            var globalLevelIndex = 0;

            var offset     = 0;
            var worldLevel = 0;

            for (var i = -1; i < worldIndex; i++)
            {
                worldLevels.TryGetValue(i, out worldLevel);
                if (worldLevel > 0)
                {
                    offset = worldLevel;
                }
                globalLevelIndex += offset;
            }

            globalLevelIndex += (levelIndex+1);

            return globalLevelIndex;
        }

        public static WorldLevelPair CalculateWorldLevelPair(int globalLevelIndex)
        {
            WorldLevelPair worldLevelPair = new WorldLevelPair();
            worldLevelPair.level = CalculateLocalLevelIndex(globalLevelIndex);
            worldLevelPair.world = CalculateWorldIndex(globalLevelIndex);
            return worldLevelPair;
        }

        /// <summary>
        /// Walks worlds upward until a world's first global number exceeds globalLevelIndex, then
        /// returns the world before it. The first numbers are 1, 7, 26 and 51 for worlds 0 to 3, so
        /// 29 yields world 2, 7 yields world 1, and 0 yields -1.
        /// </summary>
        public static int CalculateWorldIndex(int globalLevelIndex)
        {
            if (globalLevelIndex < 0)
            {
                return -1;
            }
            
            int worldIndex = 0;

            while (true)
            {
                var worldLevelCount = CalculateGlobalLevelIndex(worldIndex, 0);
                if (globalLevelIndex < worldLevelCount)
                {
                    return worldIndex - 1;
                }
                worldIndex++;
            }
        }

        /// <summary>
        /// Uses the same walk as CalculateWorldIndex, then subtracts the first global number of the
        /// world that contains the index, giving a zero-based level. Example: 29 lands in world 2,
        /// which starts at 26, so the local level is 3, matching CalculateGlobalLevelIndex(2, 3).
        /// </summary>
        public static int CalculateLocalLevelIndex(int globalLevelIndex)
        {
            if (globalLevelIndex < 0)
            {
                return -1;
            }

            int worldIndex = 0;

            while (true)
            {
                var worldLevelCount = CalculateGlobalLevelIndex(worldIndex, 0);
                if (worldLevelCount > globalLevelIndex)
                {
                    return globalLevelIndex - CalculateGlobalLevelIndex(worldIndex - 1, 0);
                }
                worldIndex++;
            }
        }

        /// <summary>
        /// Returns the last positive table entry at or below worldIndex: 19 for world 1, 25 for
        /// world 7 and 50 for world 20. A negative index returns 0.
        /// </summary>
        public static int LevelCountForWorld(int worldIndex)
        {
            var count = 0;
            var worldLevel = 0;

            for (int i = 0; i <= worldIndex; i++)
            {
                worldLevels.TryGetValue(i, out worldLevel);
                count = (worldLevel > 0 ? worldLevel : count);
            }

            return count;
        }
        #endregion

        public LevelDataProvider()
        {
            worlds = new List<string>();
        }

        [Inject]
        public IConfigService configService { get; set; }
        [Inject]
        public ISettings settings            { get; set; }
        [Inject]
        public IAudioService audioService { get; set; }

        public List<string> worlds { get; private set; }
        public string currentWorldId
        {
            get { return worlds[currentWorldIndex]; }
        }

        public int currentWorldIndex { get; private set; }
        public int currentLevelIndex { get; private set; }
        /// <summary>
        /// Recomputed on each read from the current local indices, so it follows SetCurrentWorld
        /// and SetCurrentLevel.
        /// </summary>
        public int currentGlobalLevelIndex {
            get { return CalculateGlobalLevelIndex(currentWorldIndex, currentLevelIndex);  }
        }

        public WorldLevelPair currentWorldLevel {
            get { WorldLevelPair wlp = new WorldLevelPair();
                  wlp.world = currentWorldIndex;
                  wlp.level = currentLevelIndex;
                  return wlp;
            }
        }
        public ILevel currentLevel { get; private set; }

        /// <summary>
        /// Cached index table for the current world; SetCurrentWorld refills it, and
        /// GetLevelIndexTable() fills it lazily.
        /// </summary>
        protected List<LevelIndexItem> _currentLevelIndex { get; set; }
        protected string               _currentLevelOldName { get; set; }

        /// <summary>
        /// Replaces the world id list; currentWorldIndex and the cached index table are left as
        /// they are.
        /// </summary>
        public void Update(IList<World> worldsList)
        {
            worlds.Clear();
            foreach (World world in worldsList)
            {
                worlds.Add(world.id);
            }
        }

        /// <summary>
        /// Fills the cache from the current world on first use, then returns the same list until
        /// SetCurrentWorld replaces it.
        /// </summary>
        public List<LevelIndexItem> GetLevelIndexTable()
        {
            if(_currentLevelIndex == null)
            {
                var levelIndex = GetLevelIndexTable(currentWorldId);
                _currentLevelIndex = levelIndex;
                return levelIndex;
            }

            return _currentLevelIndex;
        }

        /// <summary>
        /// Reads the world's index config and keeps only entries whose isLive is true, numbering
        /// them 0, 1, 2 and so on in the order the node's dictionary yields them. A missing config
        /// gives an empty list.
        /// </summary>
        public List<LevelIndexItem> GetLevelIndexTable(string world)
        {
            var levelIndexItems = new List<LevelIndexItem>();

            var worldLevelIndexFilename = GetLevelIndexFileName(world);
            var worldLevelIndexNode         = configService.GetConfig(worldLevelIndexFilename);

            var liveIndex = 0;
            
            if(worldLevelIndexNode != null)
            {
                foreach(var levelData in worldLevelIndexNode.AsDictionary().Values)
                {
                    var isLive = levelData.GetBoolean(ISLIVE, false);

                    // Stays false, so entries that are not live are skipped; if it were true, they
                    // would be kept with liveIndex -1.
                    bool includeSkippableLevelsInDictionary = false;

                    if (isLive || includeSkippableLevelsInDictionary)
                    {
                        var currentLiveIndex = -1;

                        if(isLive)
                        {
                            currentLiveIndex = liveIndex++;
                        }
                        levelIndexItems.Add(new LevelIndexItem()
                        {
                            name = levelData.GetString(NAME, null),
                            isLive = isLive,
                            liveIndex = currentLiveIndex
                        });
                    }
                }
            }

            return levelIndexItems;
        }
        
        /// <summary>
        /// levelIndex counts live levels only, so it indexes the filtered table rather than the raw
        /// config. The table is read from config again on each call instead of coming from the
        /// cache.
        /// </summary>
        public ILevel GetLevelFromConfig(string world, int levelIndex)
        {
            var levelIndexList = GetLevelIndexTable(world);
            if(levelIndex >= levelIndexList.Count)
            {
                Log.Error(string.Format("LEVEL OUT OF RANGE LEVEL = {0} / WORLD = {1}", levelIndex, world), string.Empty);
                return null;
            }
            var levelName = levelIndexList[levelIndex].name;
            return GetLevelFromConfig(world, levelName);
        }

        /// <summary>
        /// Looks the level up by name in the world's levels config; a missing entry logs an error
        /// and returns null.
        /// </summary>
        public ILevel GetLevelFromConfig(string world, string levelName)
        {
            var filename = GetLevelsFilename(world);
            var levelDataNode = configService.GetConfig(filename)[levelName];

            if(levelDataNode == null)
            {
                Log.Error("LEVEL NOT FOUND: " + levelName + "!", string.Empty);
                return null;
            }

            ILevel level = new Level(levelName, levelDataNode);
            return level;
        }

        /// <summary>
        /// An out-of-range index logs an error and changes no state. On success it refreshes the
        /// cached index table and tells the audio service, but leaves currentLevelIndex as it was.
        /// </summary>
        public virtual void SetCurrentWorld(int index)
        {
            if(index < 0 || index >= worlds.Count)
            {
                Log.Error("INVALID WORLD INDEX: " + index, "There are only " + worlds.Count + " known worlds.");
                return;
            }

            Log.Info("World change to " + worlds[index]);
            currentWorldIndex = index;

            _currentLevelIndex = GetLevelIndexTable(worlds[index]);

            audioService.currentWorldIndex = index;
        }

        /// <summary>
        /// An unknown id makes IndexOf return -1, which the range check rejects.
        /// </summary>
        public void SetCurrentWorld(string world)
        {
            var worldIndex = worlds.IndexOf(world);
            SetCurrentWorld(worldIndex);
        }

        /// <summary>
        /// Negative indices clamp to 0. currentLevel becomes null when the level is missing, and
        /// the stored old name then keeps the previous level's name. Progressive settings get the
        /// pair either way.
        /// </summary>
        public void SetCurrentLevel(int index)
        {
            index = Math.Max(0, index);

            Log.Info("Level changed to " + index);
            currentLevelIndex = index;
            
            currentLevel = GetLevelFromConfig(currentWorldId, currentLevelIndex);

            if (currentLevel != null)
            {
                _currentLevelOldName = currentLevel.name;
            }

            var currentWorldlevelPair = currentWorldLevel;

            settings.progressive.SetCurrentLevel(currentWorldlevelPair);
        }

        protected string GetLevelsFilename(string world)
        {
            return "levels_" + world;
        }

        protected string GetLevelIndexFileName(string world)
        {
            return GetLevelsFilename(world) + "_index";
        }

        /// <summary>
        /// Pads to at least two digits: 7 gives "07", while 123 stays "123".
        /// </summary>
        protected static string GetIndexString(int index)
        {
            return string.Format("{0:00}", index);
        }
    }
}
