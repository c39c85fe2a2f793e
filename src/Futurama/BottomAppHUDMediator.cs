/*
 * Shows the map's bottom bar and sends its button presses on. WireUp subscribes RefreshView to
 * UpdateAppUISignal, OnSlowUpdate to SlowUpdateSignal, and a handler to each view button, and
 * TearDown removes the same ones. RefreshView reads user progress, settings, the Twitcher feed,
 * the ad wheel status, offers, events, collections and ships, and sets the view's visibility,
 * counters and countdown texts from them. Each button handler acts only through IfAcceptingInput
 * and opens its screen by a managed view event, except collections, which first records the map as
 * the referral and then dispatches ShowCollectionsSignal.
 */
using System;
using System.Linq;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The map's bottom bar: the story book, Twitcher, the ad wheel, the current offer and event,
    /// the collections and the ship selector. Each button opens its screen; the bar shows only
    /// what the player has unlocked and keeps its timers current on SlowUpdateSignal.
    /// </summary>
    public class BottomAppHUDMediator : ManagedMediator<IBottomAppHUDView>
    {
        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ISettings settings { get; set; }

        [Inject]
        public IEvents events { get; set; }

        [Inject]
        public IOffers offers { get; set; }

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IShips ships { get; set; }

        [Inject]
        public ITwitcherUserFeed userFeed { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public GetAdSpinStatusSignal getAdSpinStatus { get; set; }

        [Inject]
        public ShowCollectionsSignal showCollections { get; set; }

        [Inject]
        public UpdateAppUISignal updateAppUI { get; set; }

        [Inject]
        public SlowUpdateSignal slowUpdate { get; set; }

        /// <summary>
        /// Every subscription here has a matching removal in TearDown; adding one without the other
        /// leaves a handler attached after the view is gone.
        /// </summary>
        protected override void WireUp()
        {
            updateAppUI.AddListener(RefreshView);
            slowUpdate.AddListener(OnSlowUpdate);
            view.onStoryBookPressed += OnStoryBook;
            view.onTwitcherButtonClick += OnTwitcher;
            view.onAdSpinButtonClick += OnAdSpin;
            view.onOffer += OnOffer;
            view.onEventInfo += OnEventInfo;
            view.onCollections += OnCollections;
            view.onShipSelector += OnShipSelector;
        }

        protected override void TearDown()
        {
            updateAppUI.RemoveListener(RefreshView);
            slowUpdate.RemoveListener(OnSlowUpdate);
            view.onStoryBookPressed -= OnStoryBook;
            view.onTwitcherButtonClick -= OnTwitcher;
            view.onAdSpinButtonClick -= OnAdSpin;
            view.onOffer -= OnOffer;
            view.onEventInfo -= OnEventInfo;
            view.onCollections -= OnCollections;
            view.onShipSelector -= OnShipSelector;
        }

        public override void RefreshView()
        {
            // Twitcher: the twitches that came after the feed was last opened.
            view.SetTwitcherVisibility(user.highestWorldLevel >= LevelDataProvider.CalculateWorldLevelPair(settings.twitcher.unlockLevel));
            // Only items stamped strictly after the last opening count, so an item stamped at
            // exactly that time is not counted.
            view.SetTwitcherCounter(userFeed.items.Count(item => item.dateTime > userFeed.lastTwitchOpenTime));

            // Ad wheel: its status, and the cooldown left while it recharges.
            ReturnValue<GetAdSpinStatus.Status> status = new ReturnValue<GetAdSpinStatus.Status>();
            // The status comes back in status.value after this dispatch, so the dispatch has to
            // come before the visibility, state and text calls that read it.
            getAdSpinStatus.Dispatch(status);
            view.SetAdSpinVisibility(user.highestWorldLevel >= LevelDataProvider.CalculateWorldLevelPair(settings.adSpin.unlockedAtGlobalLevel));
            view.SetAdSpinState(status.value, events.currentEventType == EventTypeId.DoubleAdSpinReward);
            // The seconds left are nextAdSpinAt minus the current epoch time; with 125 seconds
            // left the text reads 02:05, and a negative difference shows 00:00 through
            // FormatTimeSpan. The text is empty in every status but Timer.
            view.SetAdSpinText(status.value == GetAdSpinStatus.Status.Timer
                ? FormatTimeSpan(TimeSpan.FromSeconds(user.nextAdSpinAt - Alsanor.ThreadSafe.Time.EpochTime()))
                : string.Empty);

            // Offer and event: their id or type, and the time to their end.
            if (offers.offerAvailable)
            {
                // The title key is built from the offer id; the same id is passed to SetOffer with
                // the time left to the offer's end.
                view.offerText = localizationService.GetText($"ui_offer_{offers.currentOffer.id}_title");
                view.SetOffer(true, offers.currentOffer.id, FormatTimeSpan(offers.currentOffer.end - Alsanor.ThreadSafe.Time.UtcNow()));
            }
            else
            {
                view.SetOffer(false, string.Empty, string.Empty);
            }

            if (events.currentEvent != null)
            {
                string eventType = EventTypeIdHelper.GetLocaKeyBase(events.currentEvent.eventType);
                // The key base from the event type names both the localized title and the event
                // shown by SetEvent.
                view.eventText = localizationService.GetText($"ui_event_info_{eventType}_title");
                view.SetEvent(true, eventType, FormatTimeSpan(events.currentEvent.end - Alsanor.ThreadSafe.Time.UtcNow()));
            }
            else
            {
                view.SetEvent(false, string.Empty, string.Empty);
            }

            // Collections, with the alert while cards wait to be claimed, and the ship selector.
            bool collectionsVisible = user.highestWorldLevel >= collections.unlockWorldLevel && settings.abTests.collectionsAvailable;
            // The claim alert can only show when the button itself is visible, which needs both
            // the unlock world level and the A/B test flag.
            view.SetCollectionVisibility(collectionsVisible, collectionsVisible && user.collectionsData.cardsToClaim.Count > 0);
            view.SetShipSelectorVisiblility(user.highestWorldLevel >= ships.unlockLevel);
        }

        /// <summary>
        /// Under an hour it shows mm:ss, from an hour up h:mm:ss with all the hours; time already
        /// past shows as 00:00.
        /// </summary>
        static string FormatTimeSpan(TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }
            // TotalHours is truncated to an int, so the hours are not limited to a day: 1 h 5 min
            // 3 s gives 1:05:03, 26 h gives 26:00:00, and 59 min 59 s gives 59:59.
            return timeSpan.TotalHours >= 1
                ? $"{(int)timeSpan.TotalHours}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}"
                : $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
        }

        void OnSlowUpdate(float deltaTime)
        {
            // In any other view state the slow tick skips the refresh, but UpdateAppUISignal still
            // calls RefreshView whatever the state.
            if (_viewState == UIFlow.ViewState.Active || _viewState == UIFlow.ViewState.Background)
            {
                RefreshView();
            }
        }

        void OnStoryBook()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!StoryBook"));
        }

        void OnTwitcher()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!ShowTwitcher"));
        }

        void OnAdSpin()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!AdSpin"));
        }

        void OnOffer()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!ShowOffer"));
        }

        void OnEventInfo()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!ShowEventInfo"));
        }

        void OnCollections()
        {
            IfAcceptingInput(() =>
            {
                // The referral is set before the dispatch so that the collections screen opened by
                // ShowCollectionsSignal finds Map already in the UI state.
                uiState.collections.referralCollections = UIState.Collections.Referral.Map;
                showCollections.Dispatch();
            });
        }

        void OnShipSelector()
        {
            IfAcceptingInput(() => managedViewEvent.Dispatch("!ShowShipSelector"));
        }
    }
}
