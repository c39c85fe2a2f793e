/*
 * Runs the card-claiming screen. After the loading screen finishes, it sets up the view with the
 * number of pending cards, then steps through them one tap at a time. Each card takes two taps.
 * ClaimCard shows the card and queues a commit action in _onTapQueue, and NextCard runs that
 * action on the following tap. Cards come from the user's saved claim list, or from uiState's
 * next-claim list while a pack is being opened. Claim status and scroll position are kept in
 * uiState, so a claim left open resumes on the next show.
 */
#region     | Usings

using System;
using System.Collections.Generic;

#endregion

namespace Alsanor.Solvovio
{
    public class ClaimCardsMediator : ManagedMediator<IClaimCardsView>
    {
        #region     | Inject

        [Inject]
        public ICollections collections { get; set; }

        [Inject]
        public IUser user { get; set; }

        [Inject]
        public SaveUserSignal saveUser { get; set; }

        [Inject]
        public AddCardToCollectionSignal addCardToCollection { get; set; }

        [Inject]
        public IUIState uiState { get; set; }

        [Inject]
        public ILoadingScreenService loadingScreenService { get; set; }

		[Inject]
		public GetCollectionViewDataSignal getCollectionViewData { get; set; }

        #endregion

        /// <summary>
        /// Holds the commit for the card on screen. ClaimCard enqueues it, and NextCard dequeues it
        /// before looking for another card, so only one is ever pending.
        /// </summary>
        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        /// <summary>
        /// Set once per OnShow. It chooses which list GetNextCardId reads for the whole visit.
        /// </summary>
        private bool _isOpeningCardPack;
        /// <summary>
        /// Stays false until the view's init callback fires, so taps during the intro are rejected
        /// by IsAcceptingInput.
        /// </summary>
        private bool _active;

        #region     | Overrides

        protected override void WireUp()
        {
            view.onTap += OnTap;
            view.onClose += Close;
            view.onCollectReward += OnCollectingReward;
        }

        protected override void TearDown()
        {
            view.onTap -= OnTap;
            view.onClose -= Close;
            view.onCollectReward -= OnCollectingReward;
        }

        /// <summary>
        /// The count given to the view is the pack list size when that list has cards, else the
        /// saved claim list size. For example, 5 pack cards give 5 even if the saved list holds
        /// more.
        /// </summary>
        protected override void OnShow()
        {
            //are we opening a card pack?
            _isOpeningCardPack = uiState.collections.cardsToClaimNext.Count > 0;

            //setup input
            var amountCardsToClaim = (uiState.collections.cardsToClaimNext.Count > 0) ? uiState.collections.cardsToClaimNext.Count : user.collectionsData.cardsToClaim.Count;
            // If an earlier visit left the status at Claiming, the next card is shown straight
            // away with animate false. Otherwise the user taps to start.
            Action onInitComplete = delegate
            {
                _active = true;

                if (uiState.collections.cardClaimStatus == UIState.Collections.CardClaimStatus.Claiming)
                {
                    NextCard(false);
                }
            };

            // Captured before the loading callback. Only the ids pack002 and pack001 have an
            // opening sound; any other pack plays none.
            var cardPack = uiState.collections.purchasedCardPack;
            loadingScreenService.FinishLoading(delegate
            {
                view.Init(amountCardsToClaim, uiState.collections.purchasedCardPack, onInitComplete);

                if(cardPack != null)
                {
                    if (cardPack.id == "pack002")
                    {
                        audioService.Play(AudioId.CollectionsOpenPremiumCardPack);
                    }
                    else if (cardPack.id == "pack001")
                    {
                        audioService.Play(AudioId.CollectionsOpenRegularCardPack);
                    }
                }
                
            });

            base.OnShow();
        }

        /// <summary>
        /// Drops the referral and purchased pack so a later visit does not reuse them.
        /// cardsToClaimNext is emptied in Close instead.
        /// </summary>
        protected override void OnHide()
        {
            uiState.collections.referralClaimCard = UIState.Collections.Referral.None;
            uiState.collections.purchasedCardPack = null;

            base.OnHide();
        }

        protected override bool IsAcceptingInput()
        {
            return base.IsAcceptingInput() && _active;
        }

        #endregion

        #region     | Interface

        public override void RefreshView()
        {
            view.collectionsTitleText = localizationService.GetText("ui_collectible_details_title");
        }

        private void SetClaimTitle(ClaimCardsView.ClaimState claimState)
        {
            //set title
            view.claimTitleText = ClaimCardsView.ClaimState.Duplicate == claimState
                ? localizationService.GetText("ui_collectible_reveal_duplicate") //Card from your duplicate 
                : ClaimCardsView.ClaimState.New == claimState
                    ? localizationService.GetText("ui_collectible_reveal_new") //New card unlocked! 
                    : string.Empty;
        }

        /// <summary>
        /// Keys are built from the card id and from the collection number zero-padded to four
        /// digits, so 7 becomes ui_collection_name_0007.
        /// </summary>
        private CardView.ViewData GetCardData(Collection.Card card, Collection.Card.State cardState)
        {
            return new CardView.ViewData
            {
                card = card,
                state = cardState,
                clamingCard = true,
                hardCurrencyValue = collections.GetTierInfo(card.tier).hardCurrencyValue,
                nameText = localizationService.GetText("ui_collectible_card_name_" + card.id),
                collectionText = localizationService.GetText("ui_collection_name_" + card.collection.ToString("D4")),
                rarityText = localizationService.GetText(card.tier.ToLocaKey()),
                stateText = localizationService.GetText(cardState.ToLocaKey()),
                episodeText = localizationService.GetText(card.episode),
                quoteText = localizationService.GetText("ui_collectible_card_quote_" + card.id),
                authorText = localizationService.GetText("ui_collectible_card_author_" + card.id),
                rarityLabel = localizationService.GetText("ui_collectible_rarity"),
                stateLabel = localizationService.GetText("ui_collectible_state"),
                episodeLabel = localizationService.GetText("ui_collectible_episode"),
            };
        }

        /// <summary>
        /// Shows the card with its pre-claim state and queues the commit for the next tap. The
        /// claim kind is fixed now, before the commit changes the card's state.
        /// </summary>
        private void ClaimCard(string cardId, bool animate)
        {
            //get data
            var card = collections.GetCard(cardId);
            var collection = collections.GetCollection(card.collection);
            var cardIndexInCollection = collection.cards.FindIndex((c) => c.id == cardId);

			var collectionResult = new ReturnValue<CollectionViewData>();

			// The view data comes back through the ReturnValue holder. The same object is shared
			// by the display call and the queued commit, which updates canClaim on it.
			getCollectionViewData.Dispatch(collection, collectionResult);

			var collectionViewData = collectionResult.value;

			var cardState = collections.GetCardState(card.id);
            // Duplicate is checked first. Otherwise UncollectedAndUnknown means New and any other
            // state means Old, which gets an empty title.
            var cardClaimState = collections.IsDuplicate(card.id) 
                ? ClaimCardsView.ClaimState.Duplicate
                : cardState == Collection.Card.State.UncollectedAndUnknown 
                    ? ClaimCardsView.ClaimState.New 
                    : ClaimCardsView.ClaimState.Old;

            //calculate reward active state
            var allTradedPermanently = true;
            // Starts true and ANDs in each card, so one card not TradedPermanently makes it false.
            // An empty card list leaves it true.
            foreach(var otherCard in collection.cards)
            {
                var otherCardState = collections.GetCardState(otherCard.id);
                allTradedPermanently &= otherCardState == Collection.Card.State.TradedPermanently;
            }
            // Example: canClaim false, isRewardPermanent true and 4 of 5 cards TradedPermanently
            // gives false. With all 5 it gives true.
            collectionViewData.rewardsActive = collectionViewData.canClaim || (collectionViewData.isRewardPermanent && allTradedPermanently);

            // On the next tap, a duplicate is sold for its tier's hard currency value. Any other
            // card is added, and completion is checked again. The card then leaves both claim
            // lists.
            _onTapQueue.Enqueue(delegate
            {
                //handle claim
                if(cardClaimState == ClaimCardsView.ClaimState.Duplicate)
                {
                    //trade in card
                    user.currency += collections.GetTierInfo(card.tier).hardCurrencyValue;

                    //play sound
                    audioService.Play(AudioId.CollectionsSellCard);
                }
                else
                {
                    //save card to collection
                    addCardToCollection.Dispatch(card);

                    //check if the collection is completed
                    collectionViewData.canClaim = collections.IsCompleted(user.collectionsData.unlockedCards, collection);
                }

                user.collectionsData.cardsToClaim.Remove(cardId);

                if (uiState.collections.cardsToClaimNext.Contains(cardId))
                    uiState.collections.cardsToClaimNext.Remove(cardId);

                //update card data
                var triggerCardState = collections.GetCardState(cardId);
                // The state is read again so the view animates the post-claim state rather than
                // the one used for display.
                var cardData = GetCardData(card, triggerCardState);
                view.ClaimCard(cardData, collectionViewData, cardIndexInCollection, cardClaimState);

                // Status becomes None once no card is left, so a later show will not auto-resume
                // and Close can return to the shop. The scroll index becomes -1 unless the
                // collection became claimable.
                uiState.collections.cardClaimStatus = 
                    (GetNextCardId() == null) 
                    ? UIState.Collections.CardClaimStatus.None
                    : UIState.Collections.CardClaimStatus.Claiming;

                //update scroll position for claimed collection
                uiState.collections.collectionOverviewScrollPositionIndex = 
                    (!collectionViewData.canClaim)
                    ? -1
                    : collection.position;
            });

            //display card
            SetClaimTitle(cardClaimState);
            var finalCardData = GetCardData(card, cardState);

            //Play flip leg/normal card sound
            if (card.tier == Collection.Card.Tier.Legendary)
            {
                audioService.Play(AudioId.CollectionsTurnLegendaryCard);
            }
            else
            {
                audioService.Play(AudioId.CollectionsTurnCard);
            }

            view.DisplayCard(finalCardData, collectionViewData, cardClaimState, animate);

            // Set before the commit tap, so if the screen closes now the next OnShow resumes and
            // the overview scrolls to this collection.
            uiState.collections.cardClaimStatus = UIState.Collections.CardClaimStatus.Claiming;
            uiState.collections.collectionOverviewScrollPositionIndex = collection.position;
        }

        /// <summary>
        /// In pack mode, the first next-claim id is returned only if the saved claim list also
        /// holds it. Otherwise an error is logged and null ends claiming. An empty list also gives
        /// null.
        /// </summary>
        private string GetNextCardId()
        {
            string cardClaim = null;

            if(!_isOpeningCardPack)
            {
                //from reveal tab
                if (user.collectionsData.cardsToClaim.Count > 0)
                    cardClaim = user.collectionsData.cardsToClaim[0];
            }
            else
            {
                //from open pack item / boosts etc
                if (uiState.collections.cardsToClaimNext.Count > 0)
                {
                    if (uiState.collections.cardsToClaimNext.Count > 0)
                        cardClaim = uiState.collections.cardsToClaimNext[0];

                    if (!user.collectionsData.cardsToClaim.Contains(cardClaim))
                    {
                        Log.ErrorFormat("CLAIM CARDS : COULD NOT FIND CARD TO CLAIM NEXT WITH ID {0} IN CARDS TO CLAIM", cardClaim);
                        cardClaim = null;
                    }
                }
            }

            return cardClaim;
        }

        #endregion

        #region     | Logic & Actions

        private void OnTap()
        {
            IfAcceptingInput(() =>
            {
                NextCard();
            });
        }

        /// <summary>
        /// Each tap first commits a pending card, and only with nothing pending is the next card
        /// shown. A fresh pack of 3 therefore takes 6 taps, plus a seventh that finds no card and
        /// closes.
        /// </summary>
        private void NextCard(bool animate = true)
        {
            if (_onTapQueue.Count > 0)
            {
                audioService.Play(AudioId.CollectionsMoveTurnedCardToCollection);

                _onTapQueue.Dequeue()();
                return;
            }

            var cardClaim = GetNextCardId();

            if (cardClaim != null)
            {
                ClaimCard(cardClaim, animate);
            }
            else
            {
                uiState.collections.ClearCardClaimState();
				Close();
            }
        }

        /// <summary>
        /// Stores the collection id in uiState for the rewards screen before asking for it.
        /// </summary>
        private void OnCollectingReward(String id)
        {
            IfAcceptingInput(() =>
            {
                uiState.collections.claimRewardCollectionId = id;
                managedViewEvent.Dispatch("!ShowClaimRewards");
            });
        }

        /// <summary>
        /// Returns to the shop only when the visit came from the card shop and no claim is in
        /// progress. The save is not immediate. Emptying cardsToClaimNext keeps the next visit out
        /// of pack mode.
        /// </summary>
        private void Close()
        {
            IfAcceptingInput(() =>
            {
                if (uiState.collections.referralClaimCard == UIState.Collections.Referral.CardShop &&
                    uiState.collections.cardClaimStatus == UIState.Collections.CardClaimStatus.None)
                {
                    managedViewEvent.Dispatch("!ReturnToShop");
                }
                else
                {
                    managedViewEvent.Dispatch("!Close");
                }

                var immediateSave = false;
                saveUser.Dispatch(immediateSave);


                uiState.collections.cardsToClaimNext.Clear();
            });
        }

        #endregion
    }
}
