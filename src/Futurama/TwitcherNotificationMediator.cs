namespace Alsanor.Futurama
{
    using Alsanor.Strange.Mediators;

    /// <summary>
    /// Shows a newly unlocked twitch in the in-game banner for settings.twitcher's show duration.
    /// Tapping the banner opens the Twitcher behind the loading screen.
    /// </summary>
    public class TwitcherNotificationMediator : Mediator<ITwitcherNotificationView>
    {
        private const string SHOW_TWITCHER_TRANSITION = "!ShowTwitcher";

        [Inject]
        public ShowTwitcherNotificationSignal showTwitcherNotification { get; set; }

        [Inject]
        public HideTwitcherNotificationSignal hideTwitcherNotification { get; set; }

        [Inject]
        public ManagedViewEventSignal managedViewEvent { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            showTwitcherNotification.AddListener(OnShowNotification);
            hideTwitcherNotification.AddListener(OnHideNotification);
            view.onShowCompleted += OnHideNotification;
            view.onTapped += OnTapped;
        }

        public override void OnRemove()
        {
            showTwitcherNotification.RemoveListener(OnShowNotification);
            hideTwitcherNotification.RemoveListener(OnHideNotification);
            view.onShowCompleted -= OnHideNotification;
            view.onTapped -= OnTapped;

            base.OnRemove();
        }

        /// <summary>
        /// The banner shows the author's names and the twitch's text, with the same keys as the
        /// Twitcher's timeline.
        /// </summary>
        private void OnShowNotification(TwitchBase twitch)
        {
            TwitchViewData data = new TwitchViewData();
            data.author = twitch.author;
            data.realName = localizationService.GetText(string.Format("twitcher_{0}_realname", twitch.author));
            data.twitcherName = localizationService.GetText(string.Format("twitcher_{0}_twitchername", twitch.author));
            data.text = localizationService.GetText(string.Format("twitch_{0}", twitch.id));
            data.style = twitch.author == TwitchBase.SYSTEM_AUTHOR ? TwitchViewStyle.Twitcher : TwitchViewStyle.Normal;

            view.Show(data, settings.twitcher.showNotificaitonDuration);
        }

        private void OnHideNotification()
        {
            view.Hide();
        }

        /// <summary>
        /// The Twitcher tracks where it was opened from, and the home screen finishes the loading
        /// screen when it shows.
        /// </summary>
        private void OnTapped()
        {
            view.Hide();
            uiState.twitcher.source = UIState.Twitcher.Source.InGameNotification;
            var managedViewEvent = this.managedViewEvent;
            loadingScreenService.StartLoading(() =>
            {
                managedViewEvent.Dispatch(SHOW_TWITCHER_TRANSITION);
            });
        }
    }
}
