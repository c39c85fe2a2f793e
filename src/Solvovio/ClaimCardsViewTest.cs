/*
 * Drives ClaimCardsView with built-in test data instead of the game's services. Init opens the
 * view with a five-card pack parsed from inline JSON. Taps then alternate between showing a test
 * card with DisplayCard and committing it with the view's ClaimCard through a one-action queue,
 * the same two-tap rhythm the claim mediator uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
    [RequireComponent(typeof(ClaimCardsView))]
    public class ClaimCardsViewTest : MonoBehaviour
    {
        /// <summary>
        /// Holds the commit for the card last shown. OnTap runs it before showing another card.
        /// </summary>
        private readonly Queue<Action> _onTapQueue = new Queue<Action>();
        private ClaimCardsView _view;
        private LocalizationService _localizationService;
        private bool _active;
        /// <summary>
        /// Counts shown cards. It picks which test card appears and alternates the claim kind.
        /// </summary>
        private int _claimCounter;

        /// <summary>
        /// Text lookups need a GameObject tagged Services that carries a LocalizationService.
        /// </summary>
        private void Awake()
        {
            Log.logHandler = new LogHandler(UnityLogHandler.Log);

            _view = GetComponent<ClaimCardsView>();
            var servicesGameObject = GameObject.FindGameObjectWithTag("Services");
            _localizationService = servicesGameObject.GetComponent<LocalizationService>();

            _view.onTap += OnTap;
        }

        private void OnTap()
        {
            if(_onTapQueue.Count > 0)
            {
                _onTapQueue.Dequeue()();
                return;
            }

            ClaimCard();
        }

        /// <summary>
        /// Must run before taps do anything, because ClaimCard returns early until the view's init
        /// callback sets _active.
        /// </summary>
        public void Init()
        {
            var json = Alsanor.Foundation.Json.JSON.Deserialize(@"{""id"": ""pack001"",""content"":[""Common"",""Common"",""Uncommon"",""Uncommon"",""Rare""],""price"": 100}");
            var cardpack = new CardPack(json);

            _view.Init(5, cardpack, delegate
            {
                _active = true;
            });
        }

        /// <summary>
        /// Unity also calls a MonoBehaviour method named Reset in the editor when the component is
        /// added or reset.
        /// </summary>
        public void Reset()
        {
            _view.Reset();
        }

        private void ClaimCard()
        {
            //skip if not active
            if(!_active) return;

            //create test data
            var json = Alsanor.Foundation.Json.JSON.Deserialize(@"{""id"": ""benders-relationships"",
			""position"":18,
			""rewards"":[{""type"":""ExtraLife""}],
			""cards"":[
					{""id"":""0096"",""cardNumber"":91,  ""tier"":""Legendary"", ""episode"":""4ACV13""},
					{""id"":""0097"",""cardNumber"":92,  ""tier"":""Legendary"", ""episode"":""7ACV01""},
					{""id"":""0098"",""cardNumber"":93,  ""tier"":""Legendary"", ""episode"":""3ACV05""},
					{""id"":""0099"",""cardNumber"":94,  ""tier"":""Legendary"", ""episode"":""4ACV03""},
					{""id"":""0100"",""cardNumber"":95,  ""tier"":""Legendary"", ""episode"":""6ACV04""}
			]}");
            // The collection is rebuilt from the JSON on every call, so each shown card comes from
            // a fresh Collection.
            var testCardCollection = new Collection(json);

            //change card and states for testing
            var card = testCardCollection.cards[_claimCounter % testCardCollection.cards.Count];
            // The index wraps modulo 5 and the kind follows parity. Counter 0 shows card 0096 as
            // Duplicate, 1 shows 0097 as New, and 5 wraps back to 0096 but as New.
            var cardState = Collection.Card.State.UncollectedAndUnknown;
            var cardClaimState = (_claimCounter % 2 == 0) ? ClaimCardsView.ClaimState.Duplicate : ClaimCardsView.ClaimState.New;

            //set title
            _view.claimTitleText = ClaimCardsView.ClaimState.Duplicate == cardClaimState
                ? _localizationService.GetText("ui_collectible_reveal_duplicate") //Card from your duplicate 
                : ClaimCardsView.ClaimState.New == cardClaimState
                    ? _localizationService.GetText("ui_collectible_reveal_new") //New card unlocked! 
                    : string.Empty;

            //fill collection view data
            var collectionCardStates = new List<Collection.Card.State> { Collection.Card.State.UncollectedAndUnknown, Collection.Card.State.UncollectedAndUnknown, 
                Collection.Card.State.UncollectedAndUnknown, Collection.Card.State.UncollectedAndUnknown, Collection.Card.State.UncollectedAndUnknown };

            // Every card state is UncollectedAndUnknown. canClaim and rewardsActive are true only
            // for duplicates, so those exercise the trade-in look. The amount text is fixed at
            // 100.
            var collectionViewData = new CollectionViewData
            {
                id = testCardCollection.id,
                cards = testCardCollection.cards,
                rewards = testCardCollection.rewards,
                cardStates = collectionCardStates,
                titleText = _localizationService.GetText("ui_collection_name_" + testCardCollection.id),
                canClaim = cardClaimState == ClaimCardsView.ClaimState.Duplicate,
                rewardsActive = cardClaimState == ClaimCardsView.ClaimState.Duplicate,
                claimButtonText = _localizationService.GetText("ui_collections_button_tradein"),
                amountText = 100.ToString(),
                isRewardPermanent = false,
                doubleRewardsEventActive = false
            };

            //fill collection card data
            var cardData = new CardView.ViewData
            {
                card = card,
                state = cardState,
                hardCurrencyValue = 100,
                nameText = _localizationService.GetText("ui_collectible_card_name_" + card.id),
                collectionText = _localizationService.GetText("ui_collection_name_" + card.collection.ToString("D4")),
                rarityText = _localizationService.GetText(card.tier.ToLocaKey()),
                stateText = _localizationService.GetText(cardState.ToLocaKey()),
                episodeText = _localizationService.GetText(card.episode),
                quoteText = _localizationService.GetText("ui_collectible_card_quote_" + card.id),
                authorText = _localizationService.GetText("ui_collectible_card_author_" + card.id),
                rarityLabel = _localizationService.GetText("ui_collectible_rarity"),
                stateLabel = _localizationService.GetText("ui_collectible_state"),
                episodeLabel = _localizationService.GetText("ui_collectible_episode"),
            };

            // Shown animated. The commit queued below always passes index 0, whichever card was
            // picked.
            _view.DisplayCard(cardData, collectionViewData, cardClaimState, true);

            //prepare next test
            _claimCounter++;
            _onTapQueue.Enqueue(delegate
            {
                _view.ClaimCard(cardData, collectionViewData, 0, cardClaimState);
            });
        }
    }
}
