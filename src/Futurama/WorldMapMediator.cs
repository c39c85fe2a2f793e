/*
 * Connects the world-map view to user progress, release-date settings and the shared world-map UI
 * state, and turns clicks and ship arrivals into level starts, world changes or popups. WireUp and
 * TearDown add and remove the same listeners. OnShow initialises the view for the current world.
 * Once the map has loaded and the loading screen has finished, _viewIsSetUp becomes true, and from
 * then on user-data updates and slow updates take effect. RefreshView reads the uiState.worldMap
 * flags, derives the playable range, the start level and the per-level node data, and pushes them
 * into the view. Clicks go through a delay into HandleStartLevel, while ship arrivals either open
 * queued popups or start the current level, and then reset uiState.worldMap.
 */
using TouchScript.Gestures;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TouchScript;
using UnityEngine.UI;
using System.Xml.Schema;
using UnityStandardAssets.ImageEffects;
using strange.extensions.mediation.api;

namespace Alsanor.Futurama
{
	public class WorldMapMediator : ManagedMediator<IWorldMapView>
	{

		/// <summary>
		/// Seconds that OnLevelClicked waits before HandleStartLevel runs.
		/// </summary>
		private const float DELAY_LEVEL_SELECT = 0.6f;

        /// <summary>
        /// Copied from uiState.worldMap in RefreshView. While it is true, input stays off and
        /// user-data refreshes and conflict checks are skipped, so the ship's arrival can start the
        /// current level. OnHide and a non-autostart arrival clear it.
        /// </summary>
        private bool _autostartNextLevel;
        /// <summary>
        /// Gates OnLevelClicked and is mirrored to view.inputEnabled. It is cleared when a level
        /// starts and on hide.
        /// </summary>
        private bool _acceptInput;
        /// <summary>
        /// Becomes true only inside the loading-screen completion callback after the map has
        /// loaded. Until then OnUserDataUpdated and OnSlowUpdate do nothing.
        /// </summary>
        private bool _viewIsSetUp;

        [Inject]
		public IDataSync dataSync { get; set; }

		[Inject]
		public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IUser user { get; set; }

		[Inject]
		public StartCurrentLevelSignal startCurrentLevel { get; set; }

		[Inject]
		public StartLevelSignal startLevel { get; set; }

		[Inject]
		public ISettings settings{ get; set; }

		[Inject]
		public IWorldConfig worldConfig{ get; set; }

		[Inject]
		public SetWorldAndLoadAsyncSignal loadWorldAsync{ get; set; }

        [Inject]
        public UserDataUpdatedSignal onUserDataUpdatedSignal { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public GetAllFriendsProgressSignal getAllFriendsProgress { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }
        
        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public WorldMapLoadedSignal worldMapLoaded { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        public WorldMapMediator () {}

		/// <summary>
		/// Each subscription here has a matching removal in TearDown. Adding one without its
		/// removal would leave the handler firing after this mediator is torn down.
		/// </summary>
		protected override void WireUp () {
            startCurrentLevel.AddListener(StartCurrentLevel);
            onUserDataUpdatedSignal.AddListener(OnUserDataUpdated);
            slowUpdate.AddListener (OnSlowUpdate);
			view.onLevelClicked += OnLevelClicked;
			view.onShipReachedTarget += OnShipReachedTarget;
            view.onWorldMapLoadComplete += OnWorldMapLoadComplete;
            view.onNextWorldReached += OnNextWorldReached;
            view.onPreviousWorldReached += OnPreviousWorldReached;
			orientationService.orientationHasChanged += UpdateOrientation;
		}

		protected override void TearDown () {
            startCurrentLevel.RemoveListener(StartCurrentLevel);
            onUserDataUpdatedSignal.RemoveListener(OnUserDataUpdated);
            slowUpdate.RemoveListener (OnSlowUpdate);
			view.onLevelClicked -= OnLevelClicked;
			view.onShipReachedTarget -= OnShipReachedTarget;
			view.onWorldMapLoadComplete -= OnWorldMapLoadComplete;
            view.onNextWorldReached -= OnNextWorldReached;
            view.onPreviousWorldReached -= OnPreviousWorldReached;
            orientationService.orientationHasChanged -= UpdateOrientation;
		}

	    /// <summary>
	    /// Rebuilds the node data and unlock flags when user data changes. The animation state is
	    /// cleared first: an animateLevelWonIndex of -1 matches no node index, so the refresh shows
	    /// the new state without star or unlock animations.
	    /// </summary>
	    private void OnUserDataUpdated()
	    {
            if (_viewIsSetUp && !_autostartNextLevel)
            {
                uiState.worldMap.Reset();
                uiState.worldMap.animateUnlock = false;
                uiState.worldMap.animateLevelWonIndex = -1;
                RefreshLevelNodes();
                view.highestPlayableLevel = GetHighestPlayableLevel(levelDataProvider.currentWorldIndex);
                view.nextWorldIsUnlocked = HasUnlockedNextWorld();
                view.Refresh();
            }
        }

		protected override void OnShow ()
		{
			// Data sync runs only while the map is shown. OnHide switches it off again.
			dataSync.active = true;
			base.OnShow ();

			// The current world index must be valid for worldConfig.worlds, or this indexing
			// throws.
			World world = worldConfig.worlds[levelDataProvider.currentWorldIndex];
			view.worldContentPath = world.worldMapContent;
			view.Init (
				levelDataProvider.currentWorldId,
				levelDataProvider.currentWorldIndex,
				user.shipData.currentShipSkin);

			audioService.Crossfade (MusicStreamId.Game, MusicStreamId.WorldMap);
		}

		/// <summary>
		/// Applies the current orientation first. Only after the loading screen has finished does
		/// it signal that the map is loaded, check for a pending identity-conflict popup and mark
		/// the view as set up.
		/// </summary>
		private void OnWorldMapLoadComplete ()
		{
            UpdateOrientation(orientationService.currentOrientation);

            loadingScreenService.FinishLoading( () => {
                worldMapLoaded.Dispatch();
                CheckForSocialIdentityConflict();
                _viewIsSetUp = true;
            } );
		}

        /// <summary>
        /// Shows the conflict popup at most once per request: the flight animation is stopped, the
        /// event is sent, and the flag is cleared. It runs on load completion and on every slow
        /// update after setup.
        /// </summary>
        private void CheckForSocialIdentityConflict()
        {
            if (uiState.identityConflict.shouldShowResolvePopup)
            {
                view.flightAnimation = WorldMapView.FlightAnimation.None;
                managedViewEvent.Dispatch("!ResolveIdentityConflict");
                uiState.identityConflict.shouldShowResolvePopup = false;
            }
        }

        private void OnSlowUpdate(float deltaT)
        {
            if (_viewIsSetUp && !_autostartNextLevel)
            {
                CheckForSocialIdentityConflict();
            }
        }

		protected override void OnHide ()
		{
            _acceptInput = false;
            _autostartNextLevel = false;

            dataSync.active = false;

            base.OnHide ();
		}

		/// <summary>
		/// Re-reads autostart from uiState, so input is off whenever autostart is pending.
		/// Everything the view needs is set before RefreshLevelNodes and view.Refresh run.
		/// </summary>
		public override void RefreshView ()
		{
            _autostartNextLevel = uiState.worldMap.autostartNextLevel;
            _acceptInput = !_autostartNextLevel;

            List<List<FriendProgressData>> allFriendsProgress = new List<List<FriendProgressData>>();
            // The list is passed empty and then read at the current world index, so the dispatch
            // must have filled an entry for that world by the time it returns.
            getAllFriendsProgress.Dispatch(allFriendsProgress);
            view.friendsData = allFriendsProgress[levelDataProvider.currentWorldIndex];

            view.flightAnimation = uiState.worldMap.flightAnimation;
            // True when the won level is the one just before the current level. For example, a won
            // index of 3 with a current level index of 4 gives true.
            view.levelJustGotWon = uiState.worldMap.animateLevelWonIndex == levelDataProvider.currentLevelIndex - 1;
		    view.highestPlayableLevel = GetHighestPlayableLevel(levelDataProvider.currentWorldIndex);
            view.nextWorldIsUnlocked = HasUnlockedNextWorld();

			// In the user's highest world, or in the world returned by Previous() on the
			// end-of-content marker, the map starts at the level after the highest one reached.
			// For example, highestLevelIndex 4 with 6 playable levels gives Math.Min(5, 6) = 5.
			// Otherwise it uses the current level, capped the same way.
			if (user.highestWorldIndex == levelDataProvider.currentWorldIndex || settings.releaseDates.endOfContent.Previous().world == levelDataProvider.currentWorldIndex) {
				view.startLevel = Math.Min(user.highestLevelIndex + 1, view.highestPlayableLevel);
			} else {
				view.startLevel = Math.Min (levelDataProvider.currentLevelIndex, view.highestPlayableLevel);
			}

			RefreshLevelNodes ();
			view.Refresh ();
		}

		/// <summary>
		/// Example for a world of 10 levels: the default is 9. In the user's highest world with
		/// highestLevelIndex 3, the result is Math.Min(4, 9) = 4. In any later world it is 0. In
		/// earlier worlds it stays 9. Finally, in the end-of-content world it is capped at that
		/// marker's level.
		/// </summary>
		private int GetHighestPlayableLevel (int world)
		{
			int highestLevel = LevelDataProvider.LevelCountForWorld (world) - 1;
			if (world == user.highestWorldIndex) {
				highestLevel = Math.Min (user.highestLevelIndex + 1, highestLevel);
			} else if (world >= user.highestWorldIndex + 1) {
				highestLevel = 0;
			}

			if (world == settings.releaseDates.endOfContent.world && highestLevel > settings.releaseDates.endOfContent.level) {
				highestLevel = settings.releaseDates.endOfContent.level;
			}

			return highestLevel;
		}

		/// <summary>
		/// The next world counts as open only if the user has unlocked it and the release date of
		/// its first level has passed.
		/// </summary>
		private bool HasUnlockedNextWorld() {
		    return (user.HasUnlockedWorld(levelDataProvider.currentWorldIndex + 1) &&
		            settings.releaseDates.HasReleaseDatePassed(
		                new WorldLevelPair { world = levelDataProvider.currentWorldIndex + 1, level = 0 }));
		}

		/// <summary>
		/// Builds one node per entry of the level index table. The label is the global number: the
		/// world's first global index plus the local index i.
		/// </summary>
		private void RefreshLevelNodes ()
		{
			int globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(levelDataProvider.currentWorldIndex, 0);

		    List<LevelIndexItem> levelList = levelDataProvider.GetLevelIndexTable ();
		    LevelNodeVO[] levelNodeVOs = new LevelNodeVO[levelList.Count];
			bool isAnimatingUnlock = false;

			WorldMapView.FlightAnimation flightAnimation = uiState.worldMap.flightAnimation;
			// && binds tighter than ||, so this means a Single flight, or an Intro flight with
			// animateUnlock set.
			bool isSingleLevelFlight =
				flightAnimation == WorldMapView.FlightAnimation.Single ||
				flightAnimation == WorldMapView.FlightAnimation.Intro && uiState.worldMap.animateUnlock;

			// Every level up to and including the one after the user's highest level is unlocked.
			WorldLevelPair nextHighestWorldLevel = user.highestWorldLevel.Next();

			for (int i = 0; i < levelList.Count; i++)
			{
				WorldLevelPair levelPair = new WorldLevelPair { world = levelDataProvider.currentWorldIndex, level = i };
				WorldLevelPair nextLevelPair = levelPair.Next();
				bool isUnlocked = levelPair <= nextHighestWorldLevel;

				// At most one node can get showUnlock: the one equal to nextHighestWorldLevel. It
				// also requires a single-level flight with autostart and animateUnlock, and that
				// the level after it is released.
				levelNodeVOs [i] = new LevelNodeVO {
					label = (globalLevelIndex + i).ToString (),
					isUnlocked = isUnlocked,
					starsAmount = user.GetStars (levelDataProvider.currentWorldIndex, i),
					showUnlock = isSingleLevelFlight && _autostartNextLevel && uiState.worldMap.animateUnlock && levelPair == nextHighestWorldLevel && settings.releaseDates.HasReleaseDatePassed (nextLevelPair),
					animateStarsEarned = uiState.worldMap.animateLevelWonIndex == i,
					showTimeLocked = !settings.releaseDates.HasReleaseDatePassed(levelPair),
					showCollectibles = collections.IsCollectionLevel(levelPair)
				};

				// The view is told an unlock is animating if any node has showUnlock.
				isAnimatingUnlock |= levelNodeVOs [i].showUnlock;
			}

			view.isAnimatingUnlock = isAnimatingUnlock;
			view.levelNodeVOs = levelNodeVOs;
		}

		private string GetReleaseDateText (int worldIndex, int levelIndex)
		{
			string releaseDateString = string.Empty;
			DateTime releaseDate = settings.releaseDates.GetReleaseDate (
				new WorldLevelPair { world = worldIndex, level = levelIndex });
			if (releaseDate != DateTime.MinValue && !settings.releaseDates.HasReleaseDatePassed (releaseDate)) {
				releaseDateString = localizationService.GetText ("worldmap_date",
					releaseDate.ToString("yyyy"), releaseDate.Month, releaseDate.Day);
			}
			return releaseDateString;
		}

		/// <summary>
		/// The index is the node's level index within the current world. Clicks are dropped while
		/// _acceptInput is false.
		/// </summary>
		private void OnLevelClicked (int index)
		{
		    if (_acceptInput)
		    {
		        audioService.Play (AudioId.WorldMapLevelNodePressed, CharacterId.Default, -1);
		        // For now we delay the app logic until soundevent is over
		        delayedExecution.Dispatch(DELAY_LEVEL_SELECT, () => { HandleStartLevel(index); });
		    }
		}

        /// <summary>
        /// If the next world's first level is not yet released, the end-of-content screen opens
        /// behind a loading screen. Otherwise the next world is loaded asynchronously.
        /// </summary>
        private void OnNextWorldReached() {
            WorldLevelPair worldLevelPair = new WorldLevelPair{ world = levelDataProvider.currentWorldIndex+1, level = 0 };
            bool releaseDatePassed = settings.releaseDates.HasReleaseDatePassed(worldLevelPair);
            if (!releaseDatePassed) {
                Log.Info("WORLD MAP: END OF CONTENT REACHED");
				loadingScreenService.StartLoading(() =>
				{
					managedViewEvent.Dispatch("!EndOfContent");
				});
            } else {
                loadWorldAsync.Dispatch(levelDataProvider.currentWorldIndex + 1, SetWorldAndLoadAsync.Context.None);
            }
        }

        /// <summary>
        /// Has no effect in world 0.
        /// </summary>
        private void OnPreviousWorldReached ()
		{
            if (levelDataProvider.currentWorldIndex > 0) {
                loadWorldAsync.Dispatch(levelDataProvider.currentWorldIndex - 1, SetWorldAndLoadAsync.Context.Backwards);
            }
		}

		private void UpdateOrientation (ScreenOrientation orientation)
		{
			view.SetOrientation (orientation);
		}

		/// <summary>
		/// The time lock is checked first, so a level that is unlocked but not yet released still
		/// leads to end-of-content. A level that is locked but released does nothing, apart from
		/// re-sending the input flag.
		/// </summary>
		private void HandleStartLevel (int index)
		{
			WorldLevelPair worldLevelPair = new WorldLevelPair { world = levelDataProvider.currentWorldIndex, level = index };
			bool isUnlocked = user.GetWorldLevelIsUnlocked (worldLevelPair);
            bool isTimeLocked = !settings.releaseDates.HasReleaseDatePassed(worldLevelPair);

            if (isTimeLocked)
            {
                Log.Info("WORLD MAP: LEVEL TIME LOCKED");
                loadingScreenService.StartLoading(() =>
                {
                    managedViewEvent.Dispatch("!EndOfContent");
                });
            }
            else if (isUnlocked)
			{
				List<LevelIndexItem> levelList = levelDataProvider.GetLevelIndexTable ();
				// The level starts only when Log.Assert's result confirms that the index is within
				// the table. Input then stays off until the state changes again.
				if (Log.Assert (index < levelList.Count, "Try to start level with out of range index = " + index))
				{
					startLevel.Dispatch (index);
					_acceptInput = false;
				}
			}

			// Sent on every path, so the view always matches _acceptInput after a click or an
			// autostart.
			view.inputEnabled = _acceptInput;
		}

		/// <summary>
		/// Handles exactly one branch per arrival, in priority order: the daily-bucks popup, then
		/// the starter-pack popup, then the autostart decision. The daily-bucks branch also marks
		/// the starter pack to be shown when that popup closes.
		/// </summary>
		private void OnShipReachedTarget ()
		{
		    if (uiState.dailyBucks.shouldShowClaimPopup)
		    {
		        uiState.dailyBucks.shouldShowStarterPackOnClose = true;
                managedViewEvent.Dispatch("!ShowDailyBucksClaim");
                uiState.dailyBucks.shouldShowClaimPopup = false;
            }
            else if (uiState.starterPack.showStarterPackPopup)
            {
                // when starterpack is opened we first want to navigate back to the worldmap, then show the popup
                ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
                // The callback captures the local copy above, so it dispatches on the signal
                // instance that was held when the popup opened.
                uiState.addCurrency.onPurchaseFinished = (success) => {
                    managedViewEvent_.Dispatch("!ShowWorldMap");
                };
                managedViewEvent.Dispatch("!ShowStarterPack");
                uiState.starterPack.showStarterPackPopup = false;
                uiState.starterPack.trackingOrigin = UIState.StarterPack.TrackingOrigin.Popup;
            }
            else
            {
                // The current level starts when this view is active and either autostart is
                // pending, or the target is time-locked after a Full flight. In the time-locked
                // case, HandleStartLevel shows end-of-content instead. Otherwise autostart is
                // cancelled and input is re-enabled.
                bool viewIsActive = uiFlow.GetViewState (_screenId) == UIFlow.ViewState.Active;
                WorldLevelPair shipTargetPair = new WorldLevelPair
                    { world = levelDataProvider.currentWorldIndex, level = levelDataProvider.currentLevelIndex };
                bool shipTargetIsTimeLocked = !settings.releaseDates.HasReleaseDatePassed(shipTargetPair);
                if (viewIsActive && (_autostartNextLevel || (shipTargetIsTimeLocked &&
                    uiState.worldMap.flightAnimation == WorldMapView.FlightAnimation.Full)))
                {
                    StartCurrentLevel();
                }
                else
                {
                    _autostartNextLevel = false;
                    _acceptInput = true;
                }

                // Runs after either outcome of this branch, but not after the two popup branches.
                uiState.worldMap.Reset();
            }
		}

		/// <summary>
		/// Also called through the startCurrentLevel signal subscribed in WireUp.
		/// </summary>
		private void StartCurrentLevel ()
		{
			HandleStartLevel(levelDataProvider.currentLevelIndex);
		}

		/// <summary>
		/// Input is enabled only while the view state is Active and no autostart is pending.
		/// </summary>
		protected override void OnStateChanged ()
		{
			base.OnStateChanged ();

		    _acceptInput = _viewState == UIFlow.ViewState.Active && !_autostartNextLevel;

			view.inputEnabled = _acceptInput;
		}
	}
}
