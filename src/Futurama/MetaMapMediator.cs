/*
 * Feeds the meta map view. It turns level data, user progress, world config and release dates into
 * one MetaMapMediator.WorldInfo per shown world, and turns view events into world loads or level
 * starts. OnRegister subscribes to the view and calls RefreshView, which builds the data once,
 * adds friends' progress and refreshes the view. OnRemove unsubscribes and clears the flag so the
 * next registration rebuilds the data. Selecting a level passes release-date, unlock and
 * missing-content checks before the world is set and StartLevelSignal is dispatched, possibly
 * deferred behind a loading screen or a content download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Futurama
{
    public class MetaMapMediator : Alsanor.Strange.Mediators.Mediator<IMetaMapView>
    {
        /// <summary>
        /// Used both for whole worlds and for single levels in WorldInfo.levels; GetLevelList only
        /// produces Locked, Done or LockedDate.
        /// </summary>
        public enum WorldStatus
        {
            Locked,
            Done,
            Current,
            LockedDate,
            ComingSoon
        }

        /// <summary>
        /// Passed to the content check and stored in uiState so only required assets are considered
        /// for the level.
        /// </summary>
        private const bool ONLY_CHECK_REQUIRED_CONTENT = true;

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SetWorldAndLoadAsyncSignal setWorldAndLoadAsync { get; set; }

        [Inject]
        public IWorldConfig worldConfig { get; set; }

        [Inject] 
        public ISettings settings { get; set; }
        
        [Inject]
        public StartLevelSignal startLevel { get; set; }

        [Inject]
        public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public GetAllFriendsProgressSignal getAllFriendsProgress { get; set; }

        [Inject]
        public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject] 
        public ITrackingService trackingService { get; set; }

        /// <summary>
        /// Guards RefreshView so the world list is built once per registration.
        /// </summary>
        private bool _initialized;

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            view.onWorldSelected += OnWorldSelected;
            view.onLevelSelected += OnLevelSelected;
            view.onWorldUnfold += OnWorldTogglePressed;
            view.onEnable += OnOpen;

            RefreshView();
        }

        public override void OnRemove()
        {
            base.OnRemove();

            view.onWorldSelected -= OnWorldSelected;
            view.onLevelSelected -= OnLevelSelected;
            view.onWorldUnfold -= OnWorldTogglePressed;
            view.onEnable -= OnOpen;

            _initialized = false;
        }

        public void RefreshView()
        {
            // Later calls do nothing until OnRemove resets the flag.
            if (!_initialized)
            {
                List<string> worlds = levelDataProvider.worlds;
                List<WorldInfo> worldStates = new List<WorldInfo>();

                worldStates.Clear();
                
                var collectionsLevel = collections.GetCollectionLevel();
                var isCollectionWorldUnlocked = collections.unlockWorldLevel < user.highestWorldLevel;

                for (int i = 0; i < worlds.Count; i++)
                {
                    // Shows every active world plus the first inactive world directly after an
                    // active one, which becomes ComingSoon; worldConfig.worlds is indexed in step
                    // with levelDataProvider.worlds.
                    var isNext = !worldConfig.worlds[i].isActive && (i > 0 && worldConfig.worlds[i - 1].isActive);

                    if (worldConfig.worlds[i].isActive || isNext)
                    {
                        WorldInfo worldInfo = new WorldInfo();

                        // Level 0 of the world; its release date is used for the whole world.
                        WorldLevelPair nextLevel = new WorldLevelPair() { world = i, level = 0};
                        
                        worldInfo.localizedName = localizationService.GetText(worlds[i] + "_name");
                        worldInfo.status = WorldStatus.Locked;
                        worldInfo.selected = levelDataProvider.currentWorldIndex == i;
                        worldInfo.currentStars  = user.GetTotalStarsForWorld(i);
                        worldInfo.totalStars  = user.GetMaxStarsForWorld(i);
                        worldInfo.levelCount = LevelDataProvider.LevelCountForWorld(i);
                        worldInfo.firstLevelNumber = LevelDataProvider.CalculateGlobalLevelIndex(i, 0);
                        worldInfo.worldIndex = i;
                        worldInfo.worldName = worlds[i];
                        worldInfo.stars = user.GetStarsForWorld(i);

                        var firstLevel = levelDataProvider.GetLevelFromConfig(worlds[i], 0);
                        // Falls back to Fry when the world has no config for its first level; the
                        // name is lowercased either way.
                        worldInfo.character = firstLevel == null ? CharacterId.Fry.ToString().ToLower() : firstLevel.characterId.ToString().ToLower();

                        worldInfo.releaseDate = settings.releaseDates.GetReleaseDate(nextLevel);

                        // Stays COLLECTIBLES_INACTIVE (-1) unless the collections level lies in
                        // this world and the user's highest world level is past
                        // collections.unlockWorldLevel.
                        worldInfo.collectiblesLevelIndex = collectionsLevel.world != worldInfo.worldIndex || !isCollectionWorldUnlocked ? -1 : 
                                                                  collectionsLevel.level;

                        worldInfo.nextWorldIsUnlocked = user.HasUnlockedWorld(i + 1);

                        // Fix stars list to match level count
                        int starDiff = worldInfo.levelCount - worldInfo.stars.Count;
                        // Pads with zeros so stars has at least levelCount entries; a longer list
                        // is left as it is. This must run before GetLevelList, which reads
                        // stars[i] for every level.
                        for (int j = 0; j < starDiff; j++)
                        {
                            worldInfo.stars.Add(0);
                        }

                        // Set world status
                        if (isNext)
                        {
                            // The branch order sets precedence: ComingSoon, then an unpassed
                            // release date, then the current world, then unlocked; anything else
                            // keeps Locked.
                            worldInfo.status = WorldStatus.ComingSoon;
                        }
                        else if (!settings.releaseDates.HasReleaseDatePassed(worldInfo.releaseDate))
                        {
                            worldInfo.status = WorldStatus.LockedDate;
                        }
                        else if (levelDataProvider.currentWorldIndex == i)
                        {
                            worldInfo.status = WorldStatus.Current;
                        }
                        else if (user.HasUnlockedWorld(i))
                        {
                            worldInfo.status = WorldStatus.Done;
                        }
                            
                        // True when the world is neither unlocked nor current; it stops stars
                        // alone from marking levels Done in GetLevelList.
                        var hasLock = !(user.HasUnlockedWorld(i) || levelDataProvider.currentWorldIndex == i);
                        worldInfo.levels = GetLevelList(worldInfo, hasLock);

                        worldStates.Add(worldInfo);
                    }
                }

                view.worldInfos = worldStates;
                view.buttonText = localizationService.GetText("minimap_gotoworld");
                view.buttonLockedText = localizationService.GetText("minimap_locked");
                view.comingSoonText = localizationService.GetText("minimap_coming_soon");
                view.masteredText = localizationService.GetText("minimap_world_completed");

                AddFriendsData();
                
                view.Refresh();

                _initialized = true;
            }
        }

        private void OnOpen()
        {
            TrackOpen();
        }

        private void TrackOpen()
        {
            // Sends the Open event each time the view raises onEnable.
            trackingService.TrackEvent("Metamap", new Dictionary<string, object>()
                                                        { 
                                                            { "st1", "Open"}
                                                        });   
        }

        private void OnWorldTogglePressed()
        {
            audioService.Play(AudioId.MetaMapWorldUnfold, CharacterId.Default, -1, 0f, 0f);
        }

        private List<WorldStatus> GetLevelList(WorldInfo info, bool hasLock)
        {
            // Walks from the last level to level 0 and inserts each status at the front, so the
            // list comes out in level order.
            List<WorldStatus> statusList = new List<WorldStatus>();
            WorldLevelPair levelSettings = new WorldLevelPair();
            WorldStatus status = WorldStatus.ComingSoon;

            var worldUnlocked = user.HasUnlockedWorld(info.worldIndex);

            // Once set, this stays true, so every level below the first one marked is also Done
            // unless its release date is pending.
            bool hasCurrentLevel = false;
            
            for (int i = info.levelCount - 1; i >= 0; i--)
            {
                levelSettings.level = i;
                levelSettings.world = info.worldIndex;
                
                bool isDateLocked = !settings.releaseDates.HasReleaseDatePassed(settings.releaseDates.GetReleaseDate(levelSettings));
                // True for the first unstarred level right after a starred one, which is the next
                // level to play.
                var isPreviousDone = i > 0 && info.stars[i] == 0 && info.stars[i - 1] > 0;
                var firstLevel = worldUnlocked && i == 0;
            
                // && binds tighter than ||, so stars only count when the world has no lock, while
                // isPreviousDone and firstLevel count either way. Example: stars 3, 2, 0, 0 in an
                // unlocked world: level 3 stays Locked, level 2 is marked through isPreviousDone,
                // and levels 2, 1 and 0 come out Done.
                if (!hasLock && !hasCurrentLevel && info.stars[i] > 0 || isPreviousDone || firstLevel)
                {
                    hasCurrentLevel = true;
                }

                // A pending release date overrides the other states for that level.
                if (isDateLocked)
                {
                    status = WorldStatus.LockedDate;
                }
                else if (hasCurrentLevel)
                {
                    status = WorldStatus.Done;
                }
                else
                {
                    status = WorldStatus.Locked;
                }

                statusList.Insert(0, status);
            }
                
            return statusList;
        }

        private void OnWorldSelected(int worldIndex)
        {
            // Nothing happens unless level 0 of the world is unlocked, the world is not already
            // current, and it is active in worldConfig.
            bool worldUnlocked = user.GetWorldLevelIsUnlocked(new WorldLevelPair() { world = worldIndex, level = 0 });

            if (worldUnlocked)
            {
                if (levelDataProvider.currentWorldIndex != worldIndex)
                {
                    if (worldConfig.worlds[worldIndex].isActive)
                    {
                        setWorldAndLoadAsync.Dispatch(worldIndex, SetWorldAndLoadAsync.Context.MetaMap);
                    }
                }
            }
        }

        private void OnLevelSelected(int worldIndex, int levelIndex)
        {
            // The date lock is checked before the unlock state, so a date-locked level shows the
            // end-of-content screen even if it is also locked.
            bool isDateLocked = !settings.releaseDates.HasReleaseDatePassed(new WorldLevelPair() { world = worldIndex, level = levelIndex});
            bool isLevelLocked = !user.GetWorldLevelIsUnlocked(new WorldLevelPair() { world = worldIndex, level = levelIndex });
            
            if (isDateLocked)
            {
                var managedViewEvent_ = managedViewEvent;
                loadingScreenService.StartLoading( () =>
                                                       {
                                                           managedViewEvent_.Dispatch("!EndOfContent");
                                                       } );
                return;
            }

            // A level locked by progress is ignored silently.
            if (isLevelLocked)
            {
                return;
            }

            // The result is read right after Dispatch, so only a value set during that call is
            // seen.
            var assetMissingPromptVales = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt>();
            shouldShowContentMissing.Dispatch(LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, levelIndex), ONLY_CHECK_REQUIRED_CONTENT, assetMissingPromptVales);

            // The closures below capture these locals and may run later, from a loading screen or
            // a download callback.
            var levelDataProvider_ = levelDataProvider;
            var trackingService_ = trackingService;
            var startLevel_ = startLevel;
            Action setAndStartLevel = () =>
                {
                    // The world is switched only when it differs, and always before the level
                    // start is dispatched.
                    if (levelDataProvider_.currentWorldIndex != worldIndex)
                    {
                        levelDataProvider_.SetCurrentWorld(worldIndex);
                    }

                    var globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, levelIndex);
                    trackingService_.TrackEvent("Metamap", new Dictionary<string, object>()
                                                            { 
                                                                { "st1", "Travel"},
                                                                { "st2", globalLevelIndex.ToString()}
                                                            });
            
                    // startLevel receives the local level index; the world is whichever is current
                    // by this point.
                    startLevel_.Dispatch(levelIndex);
                };

            // With no missing content, the level starts immediately without a loading screen.
            if (assetMissingPromptVales.value == ShouldShowContentMissing.ContentMissingPrompt.None)
            {
                setAndStartLevel();
            }
            else 
            {
                // Context for the content-missing screen; onDownloadFinished resumes the same
                // start under a loading screen once the download ends.
                uiState.contentMissing.onlyCheckRequiredContent = ONLY_CHECK_REQUIRED_CONTENT;
                uiState.contentMissing.globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(worldIndex, levelIndex);
                uiState.contentMissing.contentMissingPrompt = assetMissingPromptVales.value;                
                var loadingScreenService_ = loadingScreenService;
                uiState.contentMissing.onDownloadFinished = () =>
                    {
                        loadingScreenService_.StartLoading( setAndStartLevel );
                    };
                
                var managedViewEvent_ = managedViewEvent;
                loadingScreenService.StartLoading( () =>
                                                       {
                                                           managedViewEvent_.Dispatch("!ContentMissing");
                                                       } );
            }
        }

        private void AddFriendsData()
        {
            List<List<FriendProgressData>> friendsData = new List<List<FriendProgressData>>();
            
            // The signal's handlers fill the list passed in, and the view gets whatever was added
            // during Dispatch.
            getAllFriendsProgress.Dispatch(friendsData);

            view.friendsData = friendsData;
        }

        /// <summary>
        /// Per-world data built by RefreshView and read by MetaMapLevelContainer; stars and levels
        /// hold one entry per level, indexed by local level index.
        /// </summary>
        public class WorldInfo
        {
            public const int COLLECTIBLES_INACTIVE = -1; // world has no active level for collectibles 

            public string localizedName { get; set; }
            public int currentStars { get; set; }
            public int totalStars { get; set; }
            public WorldStatus status { get; set; }
            public int levelCount { get; set; }
            public int firstLevelNumber{ get; set; }
            public int worldIndex{ get; set; }
            public string worldName{ get; set; }
            public string character{ get; set; }
            public List<int> stars { get; set; }
            public bool selected{ get; set; }
            public bool nextWorldIsUnlocked { get; set; }
            public DateTime releaseDate { get; set; } 
            public List<WorldStatus> levels { get; set; }
            public int collectiblesLevelIndex { get; set; }

            public bool HasAnyLock()
            {
                // Done and Current are the unlocked states; every other status counts as locked.
                return status == WorldStatus.Locked || status == WorldStatus.LockedDate || status == WorldStatus.ComingSoon;
            }

            public bool HasValidUnlockDate()
            {
                // False when the date equals DateTime.MinValue, the default value of an unset
                // DateTime.
                return releaseDate != DateTime.MinValue;
            }
        }
    }
}
