/*
 * Drives the won screen. Each refresh fills the title, score, stars, world background, bark and
 * Facebook button, and decides whether the collections panel appears. Star, score and collections
 * progress animation only run on the first refresh after registration; later refreshes from
 * UpdateAppUISignal redraw without animation. Each of the next, retry, quit and collections
 * actions passes the input check and may show an interstitial. It then marks the view as animating
 * out, hides the feed notification and dispatches its signal. All but next go through the loading
 * screen first.
 */
namespace Alsanor.Futurama
{
    public class WonMediator : InterstitialEnabledManagedMediator<IWonView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public RestartLevelSignal restartLevel { get; set; }

        [Inject]
        public AdvanceToNextLevelSignal advanceToNextLevel { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IBarks barks { get; set; }

        [Inject]
        public UnlockTwitchesSignal unlockTwitches { get; set; }

        [Inject]
        public HideTwitcherNotificationSignal hideTwitcherNotification { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ShowCollectionsSignal showCollections { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public IFacebookService facebookService { get; set; }

        /// <summary>
        /// True from registration until the end of the first RefreshView.
        /// </summary>
        private bool _animate;

        public override void OnRegister()
        {
            base.OnRegister();
            _animate = true;
        }

        protected override void WireUp()
        {
            view.onNext += StartNextLevel;
            view.onRetry += Restart;
            view.onQuit += Quit;
            view.onCollections += OnCollections;

            updateAppUI.AddListener(RefreshView);
        }

        protected override void TearDown()
        {
            view.onNext -= StartNextLevel;
            view.onRetry -= Restart;
            view.onQuit -= Quit;
            view.onCollections -= OnCollections;

            updateAppUI.RemoveListener(RefreshView);
        }

        public override void RefreshView()
        {
            var levelId = levelDataProvider.currentGlobalLevelIndex;
            view.titleText = localizationService.GetText("ui_start_title", levelId);
            view.nextButtonText = localizationService.GetText("button_next");
            view.faceBookDescriptionText = localizationService.GetText("ui_start_facebook_login_description");

            var scoreText = localizationService.GetText("ui_score");
            var thousandsSeparator = localizationService.GetText("thousands_separator");
            var stars = lastRoundStatistics.stars;
            var score = lastRoundStatistics.score;

            view.SetWorld(levelDataProvider.currentWorldId);
            view.SetStars(stars, _animate);
            view.SetScore(score, scoreText, thousandsSeparator, _animate, stars);

            // Collections show only when they are unlocked and enabled and this is the player's
            // furthest world level. In addition, either the level was won for the first time or
            // the next level equals releaseDates.endOfContent.
            bool collectionsActive = (user.highestWorldLevel >= collections.unlockWorldLevel &&
                                    settings.abTests.collectionsAvailable &&
                                    (lastRoundStatistics.wonForTheFirstTime ||
                                    settings.releaseDates.endOfContent == levelDataProvider.currentWorldLevel.Next()) &&
                                    user.highestWorldLevel == levelDataProvider.currentWorldLevel);

            // Buttons are locked only when the collections reveal will be animated; the animation
            // unlocks them when it ends.
            view.SetCollectiblesActive(collectionsActive, collectionsActive && _animate, false);
            view.SetFacebookButtonActive(facebookService.state == FacebookState.LoggedOut);

            if (collectionsActive)
            {
                // Index of the first entry whose round count equals the rounds played this period;
                // for entries at 3, 6 and 10 rounds and 6 rounds played it is 1. SetupCollectibles
                // reads a negative index as no card unlocked this round.
                var startIndex = collections.cardsUnlockInfo.IndexOf(collections.cardsUnlockInfo.Find(o => o.numRoundsToUnlockCard == user.collectionsData.roundsPlayedInPeriod));

                view.SetupCollectibles(new CollectiblesProgressView.ViewData()
                {
                    cardsUnlockInfo = collections.cardsUnlockInfo,
                    roundsPlayed = user.collectionsData.roundsPlayedInPeriod,
                    numCardsToClaim = user.collectionsData.cardsToClaim.Count,
                    cardUnlockedIndex = startIndex,
                    resetTime = user.collectionsData.periodStart.AddHours(collections.periodHours),
                    resetText = localizationService.GetText("ui_collections_reset"),
                    animate = uiState.collections.animateProgress,
                    doubleCardsEventActive = events.currentEventType == EventTypeId.DoubleCards
                }, audioService);
            }

            SetBark(stars);
            // Cleared so later refreshes skip the animations; the collections flag in uiState is
            // consumed the same way.
            _animate = false;
            uiState.collections.animateProgress = false;
        }

        void SetBark(int stars)
        {
            var specialText = string.Empty;
            var level = levelDataProvider.currentLevel;

            // The bark is chosen by world index, global level and stars; the character skin comes
            // from the current level.
            var bark = barks.GetWinBark(levelDataProvider.currentWorldIndex, levelDataProvider.currentGlobalLevelIndex, stars);
            view.SetCharacter(bark.characterId, localizationService.GetText("character_" + bark.characterId), level.characterSkin, "CompanionWinScreen_1");

            if (string.IsNullOrEmpty(specialText))
            {
                specialText = bark.text;
            }
            view.bubbleText = specialText;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // Music fades from the game stream to the world map stream as soon as the screen
            // shows, then UnlockTwitchesSignal fires.
            audioService.Crossfade(MusicStreamId.Game, MusicStreamId.WorldMap, AudioId.Default);
            unlockTwitches.Dispatch();
        }

        private string GetLevelWinLocalizationKey(int globalIndex)
        {
            // d3 pads the level to three digits, so 7 gives win_message_level007; without that key
            // the generic victory bubble key is returned.
            var key = string.Format("win_message_level{0:d3}", globalIndex);
            return localizationService.HasKey(key) ? key : "ui_victory_bubble";
        }

        void StartNextLevel()
        {
            // No loading screen here. After any interstitial, the next level starts with true as
            // the second argument, where Quit passes false.
            IfAcceptingInput(() =>
            {
                ShowInterstitialIfWanted(() =>
                {
                    _viewState = UIFlow.ViewState.AnimatingOut;
                    audioService.Play(AudioId.NeutralButton);
                    hideTwitcherNotification.Dispatch();
                    advanceToNextLevel.Dispatch(_screenId, true);
                }, false);
            });
        }

        void Quit()
        {
            IfAcceptingInput(() => {
                loadingScreenService.StartLoading(() =>
                {
                    ShowInterstitialIfWanted(() =>
                    {
                        _viewState = UIFlow.ViewState.AnimatingOut;
                        audioService.Play(AudioId.NeutralButton);
                        hideTwitcherNotification.Dispatch();
                        advanceToNextLevel.Dispatch(_screenId, false);
                    }, false);
                });
            });
        }

        /// <summary>
        /// Like Quit, but it restarts the current level and plays no button sound.
        /// </summary>
        void Restart()
        {
            IfAcceptingInput(() =>
            {
                loadingScreenService.StartLoading(() =>
                {
                    ShowInterstitialIfWanted(() =>
                    {
                        _viewState = UIFlow.ViewState.AnimatingOut;
                        hideTwitcherNotification.Dispatch();
                        restartLevel.Dispatch(_screenId);
                    }, false);
                });
            });
        }

        private void OnCollections()
        {
            // Set before the input check, so the referral is recorded even if the tap is then
            // ignored.
            uiState.collections.referralCollections = UIState.Collections.Referral.Won;
            // The signal's Dispatch is wrapped as the action the interstitial runs when done.
            // Unlike the other actions, the view is marked animating out before the interstitial.
            System.Action onShowCollections = showCollections.Dispatch;
            IfAcceptingInput(() =>
            {
                loadingScreenService.StartLoading(() =>
                {
                    _viewState = UIFlow.ViewState.AnimatingOut;
                    hideTwitcherNotification.Dispatch();
                    ShowInterstitialIfWanted(onShowCollections, false);
                });
            });
        }

        protected override void OnBackButtonPressed()
        {
            // Back acts like the quit button.
            IfAcceptingInput(Quit);
        }
    }

}
