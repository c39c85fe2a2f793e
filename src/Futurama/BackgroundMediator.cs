/*
 * Connects the background view to app signals. On register it forwards cover-alpha requests to the
 * view and turns the last-hurrah animation on when the last hurrah starts and off at match end. It
 * also holds the loading screen with a blocking ID and asks the view for the current world's
 * background. The ID is released once the view reports that loading finished. OnRemove detaches
 * the same handlers it attached.
 */
using Alsanor.Futurama;
using Alsanor.Strange.Mediators;
using Alsanor.Services.Identity;
using Alsanor.UnityFramework.Network;
using strange.extensions.context.api;

namespace Alsanor.Futurama
{
    public class BackgroundMediator : Mediator<IBackgroundView>
    {
        private const string BLOCKING_LOADING_ID = "background";

        [Inject] public ILevelDataProvider levelDataProvider { get; set; }

        [Inject] public SetBackgroundCoverAlphaSignal setBackgroundCoverAlpha { get; set; }

        [Inject] public CurrentLevelIndexChangedSignal currentLevelIndexChanged { get; set; }

        [Inject] public StartLastHurrahSignal startLastHurrah { get; set; }

        [Inject] public HandleMatchEndSignal handleMatchEnd { get; set; }

        [Inject] public ILoadingScreenService loadingScreenService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            setBackgroundCoverAlpha.AddListener(view.SetCoverAlpha);
            startLastHurrah.AddListener(OnStartLastHurrah);
            handleMatchEnd.AddListener(OnMatchEnd);
            view.onLoadingBackgroundFinished += OnLoadingBackgroundFinished;

            // The ID is registered before UpdateBackground because the view can finish and raise
            // its event during that call, for example when no asset-service resource exists.
            // Registering afterwards would put the release before the registration.
            loadingScreenService.RegisterBlockingId(BLOCKING_LOADING_ID);

            UpdateBackground();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            setBackgroundCoverAlpha.RemoveListener(view.SetCoverAlpha);
            startLastHurrah.RemoveListener(OnStartLastHurrah);
            handleMatchEnd.RemoveListener(OnMatchEnd);
            view.onLoadingBackgroundFinished -= OnLoadingBackgroundFinished;
        }

        private void OnLoadingBackgroundFinished()
        {
            loadingScreenService.ReleaseBlockingId(BLOCKING_LOADING_ID);
        }

        private void OnStartLastHurrah()
        {
            view.SetLastHurrahBackgroundAnimation(true);
        }

        /// <summary>
        /// Result and score are ignored, so any match end just stops the animation.
        /// </summary>
        private void OnMatchEnd(LastRoundStatistics.Result result, int score)
        {
            view.SetLastHurrahBackgroundAnimation(false);
        }

        private void UpdateBackground()
        {
            view.SetBackground(levelDataProvider.currentWorldIndex);
        }
    }
}
