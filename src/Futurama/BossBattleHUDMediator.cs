/*
 * Connects the boss battle's game signals to the HUD view and to the audio service. On
 * registration it subscribes four handlers, then pulls the starting state by dispatching the init
 * signal with a result holder and reading back whatever value that holder contains afterwards.
 * Each progress update refreshes the view and plays flight and hit sounds when an objective was
 * scored. A separate sound plays when the active player changes, tracked in _currentPlayer.
 * OnRemove removes the same four handlers that OnRegister adds.
 */
using Alsanor.Futurama.Signals.Game.Boss_Battle;
using Alsanor.Futurama.Signals.Game;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
{
    public class BossBattleHUDMediator : Mediator<IBossBattleHUDView>
    {
        /// <summary>
        /// Last player id seen. InitBossBattleUI seeds it and OnProgressUpdated compares against
        /// it, so the switch sound plays once per change of player.
        /// </summary>
        private PlayerTypeId _currentPlayer;

        [Inject]
        public BossBattleProgressUpdatedSignal progressUpdated { get; set; }

        [Inject]
        public BossBattleTriggerComboEffectSignal bossBattleTriggerComboEffect { get; set; }

        [Inject]
        public InitBossBattleUISignal initBossBattleUI { get; set; }

        [Inject]
        public StartGameSignal startGame { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IGame game { get; set; }

        [Inject]
        public GameWonSignal gameWon { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            progressUpdated.AddListener(OnProgressUpdated);
            startGame.AddListener(OnGameStarted);
            gameWon.AddListener(OnGameWon);
            bossBattleTriggerComboEffect.AddListener(OnTriggerComboEffect);
            // Runs after the listeners are attached; the initial refresh is never animated.
            InitBossBattleUI();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            progressUpdated.RemoveListener(OnProgressUpdated);
            startGame.RemoveListener(OnGameStarted);
            gameWon.RemoveListener(OnGameWon);
            bossBattleTriggerComboEffect.RemoveListener(OnTriggerComboEffect);
        }
        
        public void InitBossBattleUI()
        {
            // The holder is pre-filled with a default progress, so the reads below still have an
            // object if no listener replaces the value.
            ReturnValue<BossBattleProgress> progress = new ReturnValue<BossBattleProgress>();
            progress.value = new BossBattleProgress();
            initBossBattleUI.Dispatch(progress);

            _currentPlayer = progress.value.currentPlayerId;
            view.Refresh(progress.value, false);
        }

        void OnProgressUpdated(BossBattleProgress progress)
        {
            // The pause button stays usable until the win banner has finished.
            view.SetPauseButtonActive(!game.wonBannerFinished);
            
            bool shouldAnimate = ShouldAnimate(progress.objectiveScored);

            // Refresh returns the delay before the view applies this progress; that value also
            // times the hit sound below.
            float effectDuration = view.Refresh(progress, shouldAnimate);

            if (shouldAnimate)
            {
                PlayObjectiveSoundEffects(progress, effectDuration);
            }
            
            if (_currentPlayer != progress.currentPlayerId)
            {
                audioService.Play(AudioId.BossBattleSwitchPlayer);
                _currentPlayer = progress.currentPlayerId;
            }
        }

        void OnTriggerComboEffect(PlayerTypeId currentPlayer)
        {
            view.TriggerComboEffect(currentPlayer);
            audioService.Play(AudioId.BossBattleColorComboCompleted);
            audioService.Play(AudioId.BossBattleFlight);
            // The last argument uses the slot that PlayObjectiveSoundEffects fills with the view's
            // delay; here it equals BossBattleHUDTiming.COMBO_EFFECT_DURATION (0.5).
            audioService.Play(AudioId.BossBattleHit, CharacterId.Default, -1, 0.5f);
        }

        void OnGameWon()
        {
            view.OnGameWon();
            view.SetPauseButtonActive(false);
        }

        bool ShouldAnimate(ObjectiveScored objectiveScored)
        {
            // Both null and the shared ObjectiveScored.empty value count as nothing scored, so
            // neither animates.
            return objectiveScored != null && objectiveScored != ObjectiveScored.empty;
        }

        void PlayObjectiveSoundEffects(BossBattleProgress progress, float effectDuration)
        {                        
            audioService.Play(AudioId.BossBattleFlight);
            // Only attack drones add a hit sound, passed the view's returned delay so it matches
            // the moment the opponent's hit animation and the deferred progress update happen.
            if (progress.objectiveScored != null && progress.objectiveScored.itemType == ItemTypeId.AttackDrone)
            {
                audioService.Play(AudioId.BossBattleHit, CharacterId.Default, -1, effectDuration);
            }
        }

        void OnGameStarted()
        {
            // Triggered by StartGameSignal; fills both health bars from empty.
            view.AnimateHealthFillup();
        }
    }

}
