using System.Collections.Generic;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The in-round HUD: score, moves left, objective progress and the game messages, from the
    /// signals the game sends to the app, and the pause button. Fly-ups still in the air hold back
    /// the last hurrah.
    /// </summary>
    public class GameHUDMediator : OrientatedMediator<IGameHUDView>
    {
        [Inject]
        public InitGameUISignal initGameUI { get; set; }

        [Inject]
        public ScoreUpdatedSignal scoreUpdated { get; set; }

        [Inject]
        public MovesUpdatedSignal movesUpdated { get; set; }

        [Inject]
        public ObjectiveProgressUpdatedSignal objectiveProgressUpdated { get; set; }

        [Inject]
        public ObjectiveItemScoredSignal objectiveItemScored { get; set; }

        [Inject]
        public ShowGameMessageSignal showGameMessage { get; set; }

        [Inject]
        public ShouldDelayLastHurrahSignal shouldDelayLastHurrah { get; set; }

        [Inject]
        public GameWonSignal gameWon { get; set; }

        [Inject]
        public PauseGameSignal pauseGame { get; set; }

        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEvents events { get; set; }

        /// <summary>
        /// Fly-ups started and not yet landed.
        /// </summary>
        private int _flyUpsActive;

        /// <summary>
        /// Set once the round is won: the pause button takes no press from then on.
        /// </summary>
        private bool _roundWon;

        public override void OnRegister()
        {
            scoreUpdated.AddListener(OnScoreUpdated);
            movesUpdated.AddListener(OnMovesUpdated);
            objectiveProgressUpdated.AddListener(OnObjectiveProgressUpdated);
            objectiveItemScored.AddListener(OnObjectiveItemScored);
            showGameMessage.AddListener(OnShowGameMessage);
            shouldDelayLastHurrah.AddListener(OnShouldDelayLastHurrah);
            gameWon.AddListener(OnGameWon);
            base.OnRegister();
        }

        public override void OnRemove()
        {
            scoreUpdated.RemoveListener(OnScoreUpdated);
            movesUpdated.RemoveListener(OnMovesUpdated);
            objectiveProgressUpdated.RemoveListener(OnObjectiveProgressUpdated);
            objectiveItemScored.RemoveListener(OnObjectiveItemScored);
            showGameMessage.RemoveListener(OnShowGameMessage);
            shouldDelayLastHurrah.RemoveListener(OnShouldDelayLastHurrah);
            gameWon.RemoveListener(OnGameWon);
            base.OnRemove();
        }

        protected override void WireUp()
        {
            view.onPause += OnPause;
            view.onObjectiveFlyUpBegin += OnObjectiveFlyUpBegin;
            view.onObjectiveFlyUpEnd += OnObjectiveFlyUpEnd;
            InitGameUI();
        }

        protected override void TearDown()
        {
            view.onPause -= OnPause;
            view.onObjectiveFlyUpBegin -= OnObjectiveFlyUpBegin;
            view.onObjectiveFlyUpEnd -= OnObjectiveFlyUpEnd;
        }

        /// <summary>
        /// The game fills in the round's score, moves left and progress; if no game answers, the
        /// HUD starts from zero. The first draw is never animated.
        /// </summary>
        void InitGameUI()
        {
            ReturnValue<GameUIData> data = new ReturnValue<GameUIData>();
            data.value = new GameUIData { objectiveProgress = new List<ObjectiveProgress>() };
            initGameUI.Dispatch(data);

            ILevel level = levelDataProvider.currentLevel;
            view.Init(level.hasBoss, level.starThresholds, localizationService.GetText(LocalizationKey.THOUSANDS_SEPARATOR),
                events.currentEventType == EventTypeId.HurrahMoreScore);
            view.movesText = localizationService.GetText(LocalizationKey.UI_GAMEHUD_MOVES);
            view.RefreshScore(data.value.score, false);
            RefreshMoves(data.value.moves, false);
            RefreshObjectiveProgress(data.value.objectiveProgress, false);
        }

        void OnScoreUpdated(int score)
        {
            view.RefreshScore(score, true);
        }

        void OnMovesUpdated(int movesLeft, bool animated)
        {
            RefreshMoves(movesLeft, animated);
        }

        void RefreshMoves(int movesLeft, bool animated)
        {
            view.RefreshMoves(movesLeft.ToString(), movesLeft <= settings.movesLeftWarning, animated);
        }

        void OnObjectiveProgressUpdated(List<ObjectiveProgress> progress)
        {
            RefreshObjectiveProgress(progress, true);
        }

        /// <summary>
        /// Each objective shows its amount as collected/target, as on the lost screen.
        /// </summary>
        void RefreshObjectiveProgress(List<ObjectiveProgress> progress, bool animated)
        {
            foreach (var item in progress)
            {
                item.displayText = $"{item.collected}/{item.target}";
            }
            view.RefreshObjectiveProgress(progress, animated);
        }

        void OnObjectiveItemScored(ObjectiveScored objectiveScored)
        {
            view.ObjectiveItemScored(objectiveScored);
        }

        /// <summary>
        /// The texts are the game message keys: a hint, the reshuffle, and the cascade and charged
        /// companion prefixes with the message level appended. A celebration has no text; the
        /// companion plays it.
        /// </summary>
        void OnShowGameMessage(GameMessageType type, int messageLevel)
        {
            string key;
            switch (type)
            {
                case GameMessageType.Hint:
                    key = LocalizationKey.HINT_MATCH_CORRECT_AMOUNT;
                    break;
                case GameMessageType.Reshuffle:
                    key = LocalizationKey.UI_RESHUFFLE_MESSAGE;
                    break;
                case GameMessageType.Cascade:
                    key = LocalizationKey.UI_CASCADEREWARD + messageLevel;
                    break;
                case GameMessageType.Companion:
                    key = LocalizationKey.UI_COMPANION_CHARGED + messageLevel;
                    break;
                default:
                    return;
            }
            view.ShowGameMessage(localizationService.GetText(key), type);
        }

        void OnObjectiveFlyUpBegin()
        {
            _flyUpsActive++;
            view.animationsActive = true;
        }

        void OnObjectiveFlyUpEnd()
        {
            _flyUpsActive--;
            view.animationsActive = _flyUpsActive > 0;
        }

        void OnShouldDelayLastHurrah(ReturnValue<bool> delay)
        {
            if (view.animationsActive)
            {
                delay.value = true;
            }
        }

        void OnGameWon()
        {
            _roundWon = true;
            view.SetPauseButtonActive(false);
        }

        /// <summary>
        /// Pauses the round and opens the pause screen over the game, unless the round is won.
        /// </summary>
        void OnPause()
        {
            if (_roundWon)
            {
                return;
            }
            pauseGame.Dispatch();
            managedViewEvent.Dispatch(HandleScreenFlow.GAME_SCREEN_ID + "!Pause");
        }
    }
}
