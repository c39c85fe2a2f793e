/*
 * Connects the comic's pause menu to the game. Each button event from the view closes the menu by
 * dispatching the screen id with "!Close". Share, replay and quit then also track, share or fire
 * the matching signal. RefreshView fills the labels from localization, showing the menu plays a
 * sound, and the back button acts as resume while input is accepted.
 */
namespace Alsanor.Futurama
{
    public class ComicContextMenuMediator : ManagedMediator<IComicContextMenuView>
    {
        [Inject] public INativeShareService shareService { get; set; }
        [Inject] public QuitComicSignal quitComic { get; set; }
        [Inject] public RestartComicSignal restartComic { get; set; }
        [Inject] public TrackComicSignal trackComic { get; set; }
        [Inject] public IUIState uiState { get; set; }

        protected override void WireUp()
        {
            view.onResume += Resume;
            view.onShare += Share;
            view.onReplay += Replay;
            view.onQuit += Quit;
        }

        /// <summary>
        /// Removes exactly the handlers that WireUp added, so the view stops calling this mediator
        /// once it is torn down.
        /// </summary>
        protected override void TearDown()
        {
            view.onResume -= Resume;
            view.onShare -= Share;
            view.onReplay -= Replay;
            view.onQuit -= Quit;
        }

        protected override void OnBackButtonPressed()
        {
            IfAcceptingInput(Resume);
        }

        public override void RefreshView()
        {
            view.resumeText = localizationService.GetText("ui_comiccontext_continue");
            view.shareText = localizationService.GetText("ui_comiccontext_share");
            view.replayText = localizationService.GetText("ui_comiccontext_replay");
            view.quitText = localizationService.GetText("ui_comiccontext_quit");
        }

        protected override void OnShow()
        {
            base.OnShow();

            audioService.Play(AudioId.PauseMenuShow);
        }

        private void Resume()
        {
            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        private void Share()
        {
            int worldIndex = uiState.comic.worldIndex;
            int levelIndex = uiState.comic.comicData.levelIndex;

            trackComic.Dispatch(new TrackingCall.ComicTackingData
            {
                trackId = TrackingCall.ComicTackingData.ComicTrackId.Share,
                position = new WorldLevelPair { world = worldIndex, level = levelIndex },
            });
            
            // Only the text key is passed to the share call, and the tracking event is sent before
            // sharing starts.
            shareService.ShareScreenshotWithRandomText("comic_share_text");

            managedViewEvent.Dispatch(_screenId + "!Close");
        }

        private void Replay()
        {
            managedViewEvent.Dispatch(_screenId + "!Close");
            // ComicMediator listens for this signal and calls view.RestartComic, which resets the
            // current part's controller.
            restartComic.Dispatch();
        }

        private void Quit()
        {
            managedViewEvent.Dispatch(_screenId + "!Close");
            // ComicMediator handles this signal as a skipped finish.
            quitComic.Dispatch();
        }
    }
}
