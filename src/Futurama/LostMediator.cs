/*
 * Mediates the level-lost screen. It fills the view with the defeat title, objective progress, a
 * character bark and an optional collections progress panel, and routes Retry, Quit and
 * Collections presses through the loading screen and an optional interstitial. RefreshView runs
 * whenever UpdateAppUISignal fires. Collectibles are animated only on the first refresh after
 * registration, and the progress animation is shown only once in the loading-finished callback.
 */
using System.Collections.Generic;
using Alsanor.Foundation.Localization;
using strange.extensions.signal.impl;

namespace Alsanor.Futurama {

    public class LostMediator : InterstitialEnabledManagedMediator<ILostView> {

        /// <summary>
        /// True from OnRegister until the end of the first RefreshView, so only that first refresh
        /// locks the collectibles buttons for animation.
        /// </summary>
        private bool _animate;

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public RestartLevelSignal restartLevel { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public IBarks barks { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ICollections collectionsConfig { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ShowCollectionsSignal showCollections { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        public override void OnRegister() {
            base.OnRegister();

            _animate = true;
        }

        protected override void WireUp() {
            view.onRetry += Restart;
            view.onQuit += Quit;
            view.onCollections += OnCollections;

            updateAppUI.AddListener(RefreshView);
        }

        /// <summary>
        /// The collectibles reveal waits until the loading screen has finished. It waits 0 on boss
        /// levels and 2 otherwise. Clearing animateProgress afterwards keeps later shows from
        /// replaying the progress animation.
        /// </summary>
        protected override void OnShow() {
			base.OnShow();
			audioService.Play(AudioId.LevelLost);

            loadingScreenService.FinishLoading(() => {
                if (IsCollectiblesActive()) {
                    view.ShowCollectibles(uiState.collections.animateProgress, levelDataProvider.currentLevel.hasBoss ? 0 : 2);
                    uiState.collections.animateProgress = false;
                }
            });
        }

        protected override void TearDown() {
            view.onRetry -= Restart;
            view.onQuit -= Quit;
            view.onCollections -= OnCollections;

            updateAppUI.RemoveListener(RefreshView);
        }

        protected override void OnBackButtonPressed() {
            IfAcceptingInput(Quit);
        }

        /// <summary>
        /// Each objective gets a "collected/target" label before the view draws it, for example 3
        /// collected of 5 shows as 3/5.
        /// </summary>
        private void OnRefreshGameUI(IList<ObjectiveProgress> progress) {
            foreach (var item in progress) {
                item.displayText = $"{item.collected}/{item.target}";
            }

            view.InitIcons(progress);
        }

        /// <summary>
        /// Quitting hides the objectives, swaps the body text to the quit bubble and uses the
        /// cancel bark. A real loss uses the lose bark, which is flagged almost-done when the
        /// completed fraction reaches settings.completionPercentageAlmost.
        /// </summary>
        public override void RefreshView() {
            int level = levelDataProvider.currentGlobalLevelIndex;
            view.SetWorld(levelDataProvider.currentWorldId);
            view.SetObjectivesActive(uiState.lost.lossReason != LossReasonId.Quit);
            view.titleText = localizationService.GetText("ui_defeat_title", level);
            view.bodyText = localizationService.GetText(uiState.lost.lossReason == LossReasonId.Quit ? "ui_defeat_bubble_quit" : string.Empty);
            view.buttonText = localizationService.GetText("button_retry");
            view.faceBookDescriptionText = localizationService.GetText("ui_start_facebook_login_description");
            OnRefreshGameUI(lastRoundStatistics.objectivesProgress);
            view.SetFacebookButtonActive(facebookService.state == FacebookState.LoggedOut);

			Bark bark;

            bool collectiblesEnabled = IsCollectiblesActive();

            if (uiState.lost.lossReason == LossReasonId.Quit) {
                bark = barks.GetCancelBark(levelDataProvider.currentWorldIndex, levelDataProvider.currentGlobalLevelIndex);
                collectiblesEnabled = false;
            } else {
                bool almostDone = lastRoundStatistics.objectivesCompletedFraction >= settings.completionPercentageAlmost;
                bark = barks.GetLoseBark(levelDataProvider.currentWorldIndex, levelDataProvider.currentGlobalLevelIndex, almostDone);
            }

			var currentLevel = levelDataProvider.currentLevel;
			// The level's skin is only used when the bark's speaker is the level's own character:
			// the enum name, lowercased, must equal bark.characterId. Otherwise no skin is passed.
			var currentSkin = currentLevel.characterId.ToString().ToLowerInvariant() != bark.characterId ? string.Empty : currentLevel.characterSkin;

            // The second flag locks the buttons only on the first refresh. The third makes the
            // panel visible right away only when no progress animation is pending.
            view.SetCollectiblesActive(collectiblesEnabled, collectiblesEnabled && _animate, collectiblesEnabled && !uiState.collections.animateProgress);

            if (collectiblesEnabled) {
                SetUpCollectibles();
			}

            view.SetCharacter(bark.characterId, localizationService.GetText($"character_{bark.characterId}"), currentSkin, "CompanionLoseScreen_1");
			view.bubbleText = bark.text;

            audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap);

            _animate = false;
        }

        /// <summary>
        /// Finds the first unlock row whose round count equals the rounds played this period and
        /// passes its position as the card just unlocked. The reset time is the period start plus
        /// periodHours.
        /// </summary>
        private void SetUpCollectibles() {
			int rowIdx = collectionsConfig.cardsUnlockInfo.IndexOf(
				collectionsConfig.cardsUnlockInfo.Find(o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod));

            view.SetupCollectibles(new CollectiblesProgressView.ViewData {
                cardsUnlockInfo = collectionsConfig.cardsUnlockInfo,
				roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
				numCardsToClaim = user.collectionsData.cardsToClaim.Count,
                cardUnlockedIndex = rowIdx,
				resetTime = user.collectionsData.periodStart.AddHours(collectionsConfig.periodHours),
				resetText = localizationService.GetText("ui_collections_reset"),
                animate = uiState.collections.animateProgress,
                doubleCardsEventActive = events.currentEventType == EventTypeId.DoubleCards
            }, audioService);
        }

        /// <summary>
        /// Each button handler follows the same chain: check that input is accepted, start the
        /// loading screen, then show an interstitial if wanted, and only then fire the outgoing
        /// signal.
        /// </summary>
        void Quit() {
            IfAcceptingInput(delegate {
                audioService.Play(AudioId.NeutralButton);
                // The signal is captured in a local when the button is pressed, and the later
                // loading callback dispatches through that reference.
                ManagedViewEventSignal viewEvent = managedViewEvent;

                loadingScreenService.StartLoading(delegate {
                    ShowInterstitialIfWanted(() => viewEvent.Dispatch(_screenId + "!Quit"), false);
                });
            });
        }

        void Restart() {
            IfAcceptingInput(delegate {
                loadingScreenService.StartLoading(delegate {
                    ShowInterstitialIfWanted(() => restartLevel.Dispatch(_screenId), false);
                });
            });
        }

        /// <summary>
        /// The referral is set to Lost before the input check, so it is written even when the press
        /// is not accepted.
        /// </summary>
        void OnCollections() {
            uiState.collections.referralCollections = UIState.Collections.Referral.Lost;
            ShowCollectionsSignal showDelegate = showCollections;

            IfAcceptingInput(delegate {
                loadingScreenService.StartLoading(delegate {
                    ShowInterstitialIfWanted(showDelegate.Dispatch, false);
                });
            });
        }

        /// <summary>
        /// Collectibles apply only on collection levels and never when the player quit.
        /// </summary>
        bool IsCollectiblesActive() {
            return collectionsConfig.IsCollectionLevel(levelDataProvider.currentWorldLevel) && uiState.lost.lossReason != LossReasonId.Quit;
        }
    }
}
