/*
 * Moves the player from the level just finished to the next one, or sends them to another screen.
 * Execute removes the running game, works out the next world and level, and stops early for
 * unreleased content, missing assets or a post-level popup. Each of these early exits goes through
 * ContinueWith. Otherwise it stores the new position, signals the change, and then auto-starts
 * through the world map, restarts, or restores the old position and shows the world map.
 */
using System;
using Alsanor.ThreadSafe;
using strange.extensions.command.impl;

namespace Alsanor.Futurama
{
    public class AdvanceToNextLevel : Command
    {
        [Inject]
        public string screenId { get; set; }

        [Inject]
        public bool autoStartNextLevel { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public RemoveGameSignal removeGame { get; set; }

        [Inject]
        public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public CheckWorldAssetAvailableSignal worldContentAvailable { get; set; }

        [Inject]
        public UpdateFakeFriendsProgressSignal updateFakeFriendsProgress { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public IRateUsStatistics rateUsStatistics { get; set; }

        [Inject]
        public IUIState uiState { get; set;}

        [Inject]
        public ShouldShowContentMissingSignal shouldShowContentMissing { get; set; }

        [Inject]
        public ITimeService timeService { get; set; }

        [Inject]
        public IPricing pricing { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        /// <summary>
        /// The same value goes to the content-missing signal and into uiState, so the check and the
        /// screen shown afterwards agree on scope.
        /// </summary>
        const bool ONLY_CHECK_REQUIRED_CONTENT = false;

        public override void Execute()
        {
            removeGame.Dispatch();

            int oldWorldIndex = levelDataProvider.currentWorldIndex;
            int oldLevelIndex = levelDataProvider.currentLevelIndex;

            int newWorldIndex = oldWorldIndex;
            int newLevelIndex = oldLevelIndex+1;

            bool isAdvancementDuringMaxLevel = false;
            // Only the level count of the table is checked. Example: with 20 entries and current
            // level 19, next level 20 is out of range, so the target becomes next world, level 0.
            if (newLevelIndex >= levelDataProvider.GetLevelIndexTable().Count)
            {
                newWorldIndex++;
                newLevelIndex = 0;
            }

            WorldLevelPair world = new WorldLevelPair {world=newWorldIndex, level=newLevelIndex};

            // This runs before any position or user flag changes, so an unreleased target leaves
            // them untouched and shows the end-of-content screen.
            if(!settings.releaseDates.HasReleaseDatePassed(world))
            {
                ContinueWith("EndOfContent");
                return;
            }
            
            // The two comparisons are independent. Example: with the flag set, highest 1/4 and
            // target 1/5, level 5 > 4 gives true.
            isAdvancementDuringMaxLevel = user.isMaxLevelNew && (newWorldIndex > user.highestWorldIndex || newLevelIndex > user.highestLevelIndex);

			// Example: highest world 1 and target 2/0 gives true, which selects the Intro flight
			// and passes -1 instead of a level-won index.
			bool isFirstLevelOfNewWorld = newWorldIndex - 1 == user.highestWorldIndex && newLevelIndex == 0;

            ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> returnValue = new ReturnValue<ShouldShowContentMissing.ContentMissingPrompt> ();
            // The prompt is read from returnValue right after Dispatch returns.
            shouldShowContentMissing.Dispatch(LevelDataProvider.CalculateGlobalLevelIndex(newWorldIndex, newLevelIndex), ONLY_CHECK_REQUIRED_CONTENT, returnValue);
            if (returnValue.value != ShouldShowContentMissing.ContentMissingPrompt.None)
            {
                //if the current content has missing assets then show the content missing message only, two conditions can yield a content missing scenario
                //Required Content Missing = The content currently required to proceed through the game is missing, major blocking performance is required here
                //Optional Content Missing = Content which is not blocking progress, the content will continue to download in the background
                if (returnValue.value == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing)
                {
                    Log.Warning("ADVANCE TO NEXT LEVEL : CONTENT MISSING WORLD = " + newLevelIndex);
                }
                // These fields are filled before ContinueWith, so they are in place when the
                // ContentMissing event is dispatched.
                uiState.contentMissing.onlyCheckRequiredContent = ONLY_CHECK_REQUIRED_CONTENT;
                uiState.contentMissing.globalLevelIndex = LevelDataProvider.CalculateGlobalLevelIndex(newWorldIndex, newLevelIndex);
                uiState.contentMissing.contentMissingPrompt = returnValue.value;
                ContinueWith("ContentMissing");
                
                return;
            }

            if (user.shouldShowPostLevelWindows)
            {
                // The flag stays false when a popup is shown. The next Execute then skips all
                // popups and sets it back to true, so popups never appear on two advances in a
                // row.
                user.shouldShowPostLevelWindows = false;
                // Popups are tried in fixed order: daily bucks, like-us, then Facebook login. The
                // first one that qualifies wins, and the player is not moved.
                if (ShouldShowDailBucks())
                {
                    // Once dbpopup is marked, ShouldShowDailBucks returns false, so this offer is
                    // shown once.
                    user.progressMarkers.Add("dbpopup");
                    trackingService.TrackEvent("Offer",
                        new System.Collections.Generic.Dictionary<string, object>
                    {
                        { "st1", "Open" },
                        { "st2", "hc_subscription" },
                        { "st3", "Popup" }
                    });
                    ContinueWith("ShowDialyBucksPopup");
                    return;
                }
                if (ShouldShowLikeUsPopup())
                {
                    ContinueWith("ShowLikeUs");
                    return;
                }
                if (ShouldShowFacebookLoginPopup())
                {
                    ContinueWith("ShowFacebookLogin");
                    return;
                }
            }
            // always set this boolean true to ensure the popup can be shown when this surface is accessed next
            user.shouldShowPostLevelWindows = true;

            // The provider advances even for the world-map branch, so the change signal and the
            // fake-friends check see the new position. That branch restores the old indices
            // afterwards.
            levelDataProvider.SetCurrentWorld(newWorldIndex);
            levelDataProvider.SetCurrentLevel(newLevelIndex);

            currentLevelIndexChanged.Dispatch();

            // fake friends should update their progress only when moving on in the game and not when opening the level select screen to play a previously completed level
            if (isAdvancementDuringMaxLevel && levelDataProvider.currentWorldLevel < FakeFriendsConstant.startDynamicProgression)
            {
                updateFakeFriendsProgress.Dispatch(true);
            }

            // This is cleared after isAdvancementDuringMaxLevel was captured, so replaying reached
            // levels is not treated as new progress.
            user.isMaxLevelNew = false;
            if (isAdvancementDuringMaxLevel && autoStartNextLevel)
            {
                // Retain keeps the command alive until the loading callback runs. The Release at
                // its end lets it finish.
                Retain();
				loadingScreenService.StartLoading(() => {
				WorldMapView.FlightAnimation flightAnimation = isFirstLevelOfNewWorld ? WorldMapView.FlightAnimation.Intro : WorldMapView.FlightAnimation.Single;
						uiState.worldMap.Reset();
						uiState.worldMap.autostartNextLevel = true;
						uiState.worldMap.flightAnimation = flightAnimation;
						uiState.worldMap.animateLevelWonIndex =  isFirstLevelOfNewWorld ? -1 : user.highestLevelIndex;
						managedViewEvent.Dispatch(screenId + "!AdvanceAvatar");
						Release();
						});
			}
			else if (autoStartNextLevel) 
			{
				// The screen's cleanup event is dispatched before the global restart event.
				managedViewEvent.Dispatch(screenId + "!RestartCleanup");
				managedViewEvent.Dispatch("!Restart");
			}
			else 
			{
				// The provider returns to the level just played before the world map is shown.
				levelDataProvider.SetCurrentWorld(oldWorldIndex);
				levelDataProvider.SetCurrentLevel(oldLevelIndex);
				uiState.worldMap.Reset ();
                ContinueWith("ShowWorldMap");
			}
		}

        /// <summary>
        /// Every diversion in Execute ends here. The loading screen starts, and its callback
        /// dispatches screenId + "!" + eventString, e.g. screenId + "!EndOfContent". The signal is
        /// copied so the callback uses the reference captured now.
        /// </summary>
        private void ContinueWith(string eventString)
        {
            //Reference is copied for usage inside the delegate
            ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
            loadingScreenService.StartLoading(() =>
            {
                managedViewEvent_.Dispatch(screenId + "!" + eventString);               
            });
        }

        private bool ShouldShowDailBucks()
        {
            // Every condition must hold: the configured level has been reached, the popup was
            // never shown before, the clock is validated with a date after the subscription end,
            // and the pack is enabled and either open to payers or the player is not a payer.
            return levelDataProvider.currentGlobalLevelIndex >= settings.dailyBucksPopupLevel
                && !user.progressMarkers.IsSet("dbpopup")
                && timeService.isTimeValidated
                && timeService.currentMinTime.Date > user.dailyBucks.subscriptionEnd
                && pricing.dailyBucksPack.isEnabled
                && (pricing.dailyBucksPack.isEnabledForPayers || !trackingService.playerIsPayer);
        }

        private bool ShouldShowLikeUsPopup()
        {
            bool hasRatedForCurrentVersion = false;

            // Any non-empty rated version counts as rated, whatever version it names.
            hasRatedForCurrentVersion = !string.IsNullOrEmpty(user.ratedVersion);

            // An ask level of 0 means no deferral. Otherwise the current global index must have
            // reached it. The Facebook check uses the same pattern.
            return !user.HasCrashedRecently()
                && levelDataProvider.currentGlobalLevelIndex >= settings.showRateUsAfterLevel
                && lastRoundStatistics.result == LastRoundStatistics.Result.Won
                && rateUsStatistics.roundsInCurrentSession >= settings.minimumRoundsToShowRateUs
                && user.showRateUsScreen && !hasRatedForCurrentVersion
                && (user.askToRateUsAfterLevel == 0 || levelDataProvider.currentGlobalLevelIndex >= user.askToRateUsAfterLevel);
        }

        private bool ShouldShowFacebookLoginPopup()
        {
            // Example: with repeatAmount 3 this stops once the shown count reaches 3. The counter
            // is not updated here.
            return !user.HasCrashedRecently()
                && levelDataProvider.currentGlobalLevelIndex >= settings.facebookLogin.afterLevel
                && !user.recievedFacebookLoginReward
                && facebookService.state != FacebookState.LoggedIn
                && lastRoundStatistics.result == LastRoundStatistics.Result.Won
                && user.showedFacebookLoginPopupAmount < settings.facebookLogin.repeatAmount
                && (user.askToFacebookLoginAfterLevel == 0 || levelDataProvider.currentGlobalLevelIndex >= user.askToFacebookLoginAfterLevel);
        }

        private bool IsWorldContentAvailable(int worldIndex)
        {
            ReturnValue<bool> available = new ReturnValue<bool>();
            worldContentAvailable.Dispatch(worldIndex, available);
            return available.value;
        }
    }
}
