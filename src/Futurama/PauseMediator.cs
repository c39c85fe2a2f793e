/*
 * Runs the in-level pause screen. It loads the sound toggles from the user settings, shows the
 * title with the global level index, and handles resume, quit, replay and the back button. Resume
 * and quit both set the loss reason to Quit. Quit goes to the quit screen if any move was made;
 * otherwise it resets the world-map state and loads the world map directly. Sound toggles are
 * applied to the audio service and written to disk at once.
 */
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
    public class PauseMediator : ManagedMediator<IPauseView>
    {
        [Inject]
        public ResumeGameSignal resumeGame { get; set; }
        [Inject]
        public ILevelDataProvider levelDataProvider { get; set; }
        [Inject]
        public IUser user { get; set; }
        [Inject]
        public IUserDataService userData { get; set; }
        [Inject]
        public RestartLevelSignal restartLevel { get; set; }
        [Inject]
        public ILastRoundStatistics lastRoundStatistics { get; set; }
        [Inject]
        public CancelGameSignal cancelGame { get; set; }
        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }
        [Inject]
        public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            // The toggles are set from the stored settings before the handlers are attached.
            view.InitSound(user.hasMusic, user.hasSound);

            view.onResume += Resume;
            view.onQuit += Quit;
            view.onReplay += Replay;
            view.onSound += OnSoundChanged;

            view.playButtonSound += PlayButtonSound;
            view.playCloseSound += PlayCloseSound;
        }

        protected override void TearDown()
        {
            view.onResume -= Resume;
            view.onQuit -= Quit;
            view.onReplay -= Replay;
            view.onSound -= OnSoundChanged;

            view.playButtonSound -= PlayButtonSound;
            view.playCloseSound -= PlayCloseSound;
        }

        protected override void OnBackButtonPressed()
        {
            // The back button acts like Resume, but only while the mediator accepts input.
            IfAcceptingInput(Resume);
        }

        public override void RefreshView()
        {
            var overall = levelDataProvider.currentGlobalLevelIndex;
            view.pausedTitleText = localizationService.GetText("ui_pause_title", overall);
        }

        protected override void OnShow()
        {
            base.OnShow();
            audioService.Play(AudioId.PauseMenuShow);
        }

        void Resume()
        {
            uiState.lost.lossReason = LossReasonId.Quit;
            resumeGame.Dispatch();
            // Resume and Quit prefix their events with _screenId, while the load callback sends an
            // unprefixed "!ShowWorldMap".
            managedViewEvent.Dispatch(_screenId + "!Resume");
        }

        void Quit()
        {
            uiState.lost.lossReason = LossReasonId.Quit;
            cancelGame.Dispatch();
            var managedViewEvent_ = managedViewEvent;
            // Only a round with at least one move goes to the quit screen; with zero moves the
            // player returns straight to the map.
            if (lastRoundStatistics.moves > 0)
            {
                managedViewEvent.Dispatch(_screenId + "!Quit");
            }
            else
            {
                uiState.worldMap.Reset();
                // The load callback uses the local copy of managedViewEvent taken before the
                // branch.
                loadingScreenService.StartLoading(delegate {
                    managedViewEvent_.Dispatch("!ShowWorldMap");
                });
            }
        }

        void Replay()
        {
            cancelGame.Dispatch();
            // Replay cancels the current game first and then passes _screenId to the restart
            // signal.
            restartLevel.Dispatch(_screenId);
        }

        void OnSoundChanged(string type, bool isOn)
        {
            // Any type other than "sound" is treated as the music toggle.
            if (type == "sound")
            {
                user.hasSound = isOn;
            }
            else
            {
                user.hasMusic = isOn;
            }
            audioService.SetUserPreferences(user.hasMusic, user.hasSound);
            // The user settings are written to disk on every toggle, not when the pause screen
            // closes.
            userData.WriteToDisk(user.ExportLocal());
        }

        void PlayButtonSound()
        {
            audioService.Play(AudioId.NeutralButton);
        }

        void PlayCloseSound()
        {
            audioService.Play(AudioId.PauseMenuHide);
        }
    }
}
