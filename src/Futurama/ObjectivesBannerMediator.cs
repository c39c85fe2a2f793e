/*
 * Drives the objectives banner shown before a level starts. OnShow fills the view with either the
 * boss character or the level's objective list, sets game.starting, dispatches showBoard and
 * starts counting slow-update time. The banner hides once the configured duration has passed or on
 * a click, but in both cases only after game.loaded is true. When the view's hide animation ends
 * it raises onContinue, which closes the managed screen and dispatches startGame. _isHidable is
 * set and cleared around that step.
 */
namespace Alsanor.Futurama {
    public class ObjectivesBannerMediator : ManagedMediator<IObjectivesBannerView> {
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public LevelToObjectivesSignal levelToObjectives { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IGame game { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        [Inject]
        public StartGameSignal startGame { get; set; }

        [Inject]
        public ShowBoardSignal showBoard { get; set; }

        bool _isHidable;
        float _timeSinceShow;

        protected override void WireUp() {
            view.onContinue += Continue;
            view.onClick += OnClick;
        }

        protected override void TearDown() {
            view.onClick -= OnClick;
            view.onContinue -= Continue;
        }

        protected override void OnShow() {
            base.OnShow();
            audioService.Play(AudioId.ObjectiveBannerShow);
            InitObjectiveList();
            view.Refresh();
            game.starting = true;
            showBoard.Dispatch();
            _timeSinceShow = 0f;
            // The timer restarts at zero on each show, and the listener is removed in HideBanner.
            slowUpdate.AddListener(OnUpdate);
        }

        void InitObjectiveList() {
            var currentLevel = levelDataProvider.currentLevel;
            if (currentLevel.hasBoss) {
                // The boss enum name in lower case is used both to build the "character_"
                // localization key and as the character name passed to the view.
                var bossCharacter = currentLevel.bossBattle.bossCharacter.ToString().ToLower();
                var title = localizationService.GetText("objective_boss");
                var nameTranslation = localizationService.GetText("character_" + bossCharacter);
                view.SetBossCharacter(bossCharacter, nameTranslation, title);
            }
            else {
                var objectives = new System.Collections.Generic.List<ObjectiveProgress>();
                var description = new ReturnValue<string>();
                // The empty list and the ReturnValue are handed to the signal for its handlers to
                // fill, and both are read straight after Dispatch returns.
                levelToObjectives.Dispatch(currentLevel, objectives, description);
                view.SetObjectives(objectives, description.value);
            }
        }

        protected void OnUpdate(float deltaTime) {
            _timeSinceShow += deltaTime;
            // If the duration has passed but the game is not loaded yet, the check repeats on
            // every slow update until loading completes.
            if (_timeSinceShow > settings.view.objectivesBannerVisibleDuration && game.loaded) {
                HideBanner();
            }
        }

        void OnClick() {
            if (game.loaded) {
                HideBanner();
            }
        }

        void HideBanner() {
            audioService.Play(AudioId.ObjectiveBannerHide);
            view.Hide();
            slowUpdate.RemoveListener(OnUpdate);
        }

        void Continue() {
            _isHidable = true;
            Hide();
        }

        void Hide() {
            // Hide only proceeds when Continue has just set the flag, so each onContinue from the
            // view leads to one close and one start-game dispatch.
            if (!_isHidable) return;
            _isHidable = false;

            managedViewEvent.Dispatch("!Continue");
            startGame.Dispatch();
        }
    }
}
