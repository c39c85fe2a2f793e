/*
 * Connects the collections screen to game data. RefreshView builds one CollectionViewData per
 * collection through getCollectionViewData and hands the list to the view. It also fills the
 * localized labels and the count of cards to claim, then restores or chooses a scroll position.
 * View events pass through IfAcceptingInput and become managed view events such as "!Close",
 * "!ShowClaimRewards" or "!AddCards", some with tracking calls. WireUp and TearDown add and remove
 * the same five handlers, and OnHide stores the scroll state in uiState for the next visit.
 */
using System.Collections.Generic;

namespace Alsanor.Futurama
{
    public class CollectionsMediator : ManagedMediator<ICollectionsView>
    {
        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public TrackCollectionsSignal trackCollectionsSignal { get; set; }

        [Inject]
        public GetCollectionViewDataSignal getCollectionViewData { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        protected override void WireUp()
        {
            view.onClose += OnClose;
            view.onCollectingReward += OnCollectingReward;
            view.onCardPressed += OnCardPressed;
            view.onAddCards += OnAddCards;
            view.onClaimCards += OnClaimCards;
        }

        protected override void TearDown()
        {
            view.onClose -= OnClose;
            view.onCollectingReward -= OnCollectingReward;
            view.onCardPressed -= OnCardPressed;
            view.onAddCards -= OnAddCards;
            view.onClaimCards -= OnClaimCards;
        }

        protected override void OnShow()
        {
            base.OnShow();

            // TrackOpen is handed to FinishLoading as its callback rather than called directly.
            loadingScreenService.FinishLoading(TrackOpen, 0f);
        }

        protected override void OnHide()
        {
            // An index of -1 means no row is requested, so the next DisplayCollections restores
            // the stored offset. The referral is reset to None so a later open is not tracked with
            // the old source.
            uiState.collections.collectionOverviewScrollPositionIndex = -1;
            uiState.collections.collectionOverviewScrollPosition = view.scrollPosition;
            uiState.collections.referralCollections = UIState.Collections.Referral.None;
            base.OnHide();
        }

        public override void RefreshView()
        {
            DisplayCollections();
        }

        void TrackOpen()
        {
            // Nothing is tracked when the referral maps to a null or empty string.
            var referral = UIState.Collections.ReferralToTrackingString(uiState.collections.referralCollections);
            if (!string.IsNullOrEmpty(referral))
            {
                var data = new TrackingCall.CollectionsData();
                data.data = new Dictionary<string, object> {
                    {"type", "Open"},
                    {"st1", referral}
                };
                trackCollectionsSignal.Dispatch(data);
            }
        }

        void DisplayCollections()
        {
            var collectionsViewData = new List<CollectionViewData>();

            // Ends up holding the last claimable row. If rows 1 and 4 can be claimed, the view
            // scrolls toward row 4.
            int scrollIndex = -1;
            for (int i = 0, count = collections.collections.Count; i < count; i++)
            {
                var collection = collections.collections[i];
                var data = new ReturnValue<CollectionViewData>();
                getCollectionViewData.Dispatch(collection, data);
                // The value is read right after Dispatch, so the signal's handler has to fill data
                // during the dispatch.
                CollectionViewData collectionViewData = data.value;

                if (collectionViewData.canClaim)
                {
                    scrollIndex = i;
                }

                collectionsViewData.Add(collectionViewData);
            }

            // Display cards..
            view.SetCollections(collectionsViewData);

            // Localize header..
            view.titleText = localizationService.GetText("ui_collections_overview_title");
            view.getMoreCardsText = localizationService.GetText("ui_collections_overview_button_getmore");
            view.newCardsText = localizationService.GetText("ui_collections_overview_button_new");

            // Update ClaimCards button state..
            view.amountCardsToClaim = user.collectionsData.cardsToClaim.Count;

            var scrollPosition = uiState.collections.collectionOverviewScrollPosition;
            // Order of precedence: an explicit row index from uiState wins, then the last
            // claimable row, and otherwise the pixel offset saved by OnHide.
            if (uiState.collections.collectionOverviewScrollPositionIndex != -1)
            {
                scrollPosition = view.GetScrollPosition(uiState.collections.collectionOverviewScrollPositionIndex, true);
            }
            else if (scrollIndex != -1)
            {
                scrollPosition = view.GetScrollPosition(scrollIndex, true);
            }
            // The position is applied a frame later, after SetCollections has reloaded the table.
            view.SetScrollPositionNextFrame(scrollPosition);
        }

        void OnClose()
        {
            IfAcceptingInput(() =>
            {
                audioService.Play(AudioId.NegativeButton, CharacterId.Default, -1, 0f, 0f);
                audioService.Play(AudioId.PopupDisappearing, CharacterId.Default, -1, 0f, 0f);
                // Copied to a local so the loading callback dispatches on the signal held when the
                // button was pressed.
                ManagedViewEventSignal managedViewEvent_ = managedViewEvent;
                loadingScreenService.StartLoading(() =>
                {
                    // A screen opened with the Lost referral dispatches "!ReturnToLost" instead of
                    // "!Close".
                    if (uiState.collections.referralCollections == UIState.Collections.Referral.Lost)
                         managedViewEvent_.Dispatch("!ReturnToLost");
                    else
                        managedViewEvent_.Dispatch("!Close");
                });
            });
        }

        void OnCollectingReward(string id)
        {
            IfAcceptingInput(() =>
            {
                // The collection id is stored in uiState before the event fires, so it is already
                // set when "!ShowClaimRewards" is handled.
                uiState.collections.claimRewardCollectionId = id;
                managedViewEvent.Dispatch("!ShowClaimRewards");
            });
        }

        void OnAddCards()
        {
            IfAcceptingInput(() =>
            {
                TrackShopOpen();
                managedViewEvent.Dispatch("!AddCards");
            });
        }

        void OnClaimCards()
        {
            IfAcceptingInput(() =>
            {
                TrackShopOpen();
                managedViewEvent.Dispatch("!ClaimCards");
            });
        }

        void TrackShopOpen()
        {
            var data = new TrackingCall.CollectionsData();
            data.data = new Dictionary<string, object> {
                {"type", "Shop"},
                {"st1", "Open"}
            };
            trackCollectionsSignal.Dispatch(data);
        }

        void OnCardPressed(string id)
        {
            IfAcceptingInput(() =>
            {
                var data = new TrackingCall.CollectionsData();
                data.data = new Dictionary<string, object> {
                    {"type", "Details"},
                    {"st1", id}
                };
                trackCollectionsSignal.Dispatch(data);

                // Likewise, the card id is stored before dispatching, so it is set when
                // "!ShowCardDetails" is handled.
                uiState.collections.cardToShow = id;
                managedViewEvent.Dispatch("!ShowCardDetails");
            });
        }
    }
}
