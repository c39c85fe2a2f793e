/*
 * Drives the "like us" prompt. It fills in localized texts and picks an update caption for users
 * who rated an older version. On either answer it clears the stored rate-us scheduling, saves the
 * user and raises a managed view event, "!Yes" or "!No", for the UI flow to route. Showing the
 * screen also finishes the loading screen.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

namespace Alsanor.Futurama
{
    public class LikeUsMediator : ManagedMediator<ILikeUsView>
    {
        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        protected override void WireUp()
        {
            view.onYes += OnYes;
            view.onNo += OnNo;
            RefreshView ();
        }

        protected override void TearDown()
        {
            view.onYes -= OnYes;
            view.onNo -= OnNo;
        }

        /// <summary>
        /// The base OnShow runs first, and then the loading screen service is told to finish, so
        /// loading ends when this prompt is shown.
        /// </summary>
        protected override void OnShow ()
        {
            base.OnShow ();
            loadingScreenService.FinishLoading ();
        }

        public override void RefreshView ()
        {
			// This is true only when a rated version is stored and AppVersion.Compare ranks
			// "1.8.2" above it. A null or empty ratedVersion always gives the plain caption.
			// "1.8.2" is the same literal that RateUsMediator stores when the user rates.
			bool showUpdatedText = !string.IsNullOrEmpty(user.ratedVersion) && AppVersion.Compare("1.8.2", user.ratedVersion) > 0;

            view.titleText = localizationService.GetText("ui_like_us_title");
            view.captionText = localizationService.GetText(!showUpdatedText ? "ui_like_us_caption" : "ui_like_us_caption_update");
            view.yesText = localizationService.GetText("button_yes");
            view.noText = localizationService.GetText("button_no");
        }

        /// <summary>
        /// Both answers share this step: the reminder level is reset to 0, the rate-us flag is
        /// cleared, and then the save signal is dispatched with true.
        /// </summary>
        void UpdateUser ()
        {
            user.askToRateUsAfterLevel = 0;
            user.showRateUsScreen = false;
            saveUser.Dispatch (true);
        }

        /// <summary>
        /// The user is updated and saved before the event fires, so whatever the flow does next
        /// sees the cleared fields.
        /// </summary>
        void OnYes()
        {
            UpdateUser();
            managedViewEvent.Dispatch("!Yes");
        }

        void OnNo()
        {
            UpdateUser();
            managedViewEvent.Dispatch("!No");
        }
    }
}
