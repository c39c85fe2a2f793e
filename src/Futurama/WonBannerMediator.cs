/*
 * Mediates the won banner. On show it clears game.wonBannerFinished, plays sounds, shows the view
 * and schedules a hide after wonBannerVisibleDuration. The view's out animation raises onContinue,
 * which arms _shouldContinue. The slow-update timer then dispatches the screen's "!Continue" event
 * once the duration has passed and auto transitions are enabled. A click hides the banner early,
 * and the back button arms continuation directly.
 */
using Alsanor.Signals;

namespace Alsanor.Futurama
{
    public class WonBannerMediator : ManagedMediator<IWonBannerView>
    {
        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public DelayedExecutionSignal delayedExecution { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IGame game { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public IWorldConfig worldConfig { get; set; }

        private float _currentTime;
        private bool _shouldContinue;

        protected override void WireUp()
        {
            view.onContinue += OnContinue;
            view.onClick += HideView;
            slowUpdate.AddListener(OnUpdate);
            // The title is set as soon as the wiring is done.
            RefreshView();
        }

        protected override void TearDown()
        {
            view.onContinue -= OnContinue;
            view.onClick -= HideView;
            slowUpdate.RemoveListener(OnUpdate);
        }

        protected override void OnShow()
        {
            base.OnShow();
            game.wonBannerFinished = false;
            audioService.Play(AudioId.WonBannerShow);
            // Resets the timer that OnUpdate compares with the visible duration.
            _currentTime = 0f;
            view.Show();
            audioService.Play(AudioId.CharacterWon, levelDataProvider.currentLevel.characterId);
            // Hides automatically after the same duration that OnUpdate waits for.
            delayedExecution.Dispatch(settings.view.wonBannerVisibleDuration, HideView);
        }

        public override void RefreshView()
        {
            // For boss levels, every level but the last in a world uses the miniboss key. Example:
            // a world with 10 levels and level index 7 gives 10 > 8, so
            // "ui_miniboss_wonbanner_title_world03" for world 3. Index 9 keeps the boss key. If
            // the key is missing, the generic boss title is used.
            if (levelDataProvider.currentLevel.hasBoss)
            {
                string keyToCheck = string.Format("ui_boss_wonbanner_title_world{0:d2}",
                    levelDataProvider.currentWorldIndex);
                var levelCountForWorld =
                    LevelDataProvider.LevelCountForWorld(levelDataProvider.currentWorldIndex);
                if (levelCountForWorld > levelDataProvider.currentLevelIndex + 1)
                {
                    keyToCheck = string.Format("ui_miniboss_wonbanner_title_world{0:d2}",
                        levelDataProvider.currentWorldIndex);
                }

                if (!localizationService.HasKey(keyToCheck))
                {
                    keyToCheck = "ui_boss_wonbanner_title";
                }

                view.titleText = localizationService.GetText(keyToCheck);
            }
            else
            {
                view.titleText = localizationService.GetText("ui_wonbanner_title");
            }

            view.Refresh();
        }

        /// <summary>
        /// Continues only after onContinue and the full duration, and only while auto transitions
        /// are on. Clearing the flag makes the dispatch happen once.
        /// </summary>
        private void OnUpdate(float deltaTime)
        {
            _currentTime += deltaTime;
            if (_shouldContinue && _currentTime >
                settings.view.wonBannerVisibleDuration && uiFlow.autoTransitionsEnabled)
            {
                game.wonBannerFinished = true;
                managedViewEvent.Dispatch(_screenId + "!Continue");
                _shouldContinue = false;
            }
        }

        private void OnContinue()
        {
            _shouldContinue = true;
        }

        /// <summary>
        /// Both the click and the delayed timer call this. The sound plays on each call, and the
        /// view's own flag limits the out animation to once per show.
        /// </summary>
        private void HideView()
        {
            audioService.Play(AudioId.WonBannerHide);
            view.Hide();
        }

        protected override void OnBackButtonPressed()
        {
            // Goes through IfAcceptingInput, and marks continuation without playing the out
            // animation.
            IfAcceptingInput(OnContinue);
        }
    }
}
