/*
 * Builds the card shop screen. It turns each configured card pack and, when offers are enabled,
 * the user's current single-card offers into display records, hands them to the view, and turns
 * the view's buy and close clicks into purchase signals and screen events. WireUp and TearDown
 * attach and detach the three view handlers in matching pairs. RefreshView rebuilds every record
 * from the collections and user data each time it runs, and an offer's timer end calls it again.
 * Purchases run only while input is accepted, and their success callbacks write the purchase into
 * the shared UI state before asking for the card claim screen.
 */
using System;
using System.Collections.Generic;
using TimeSpan = System.TimeSpan;
using DateTime = System.DateTime;
using System.Linq;
using Strange.Extensions.Signal.Impl;
using Alsanor.Solvovio.Services;
using Alsanor.ThreadSafe;

namespace Alsanor.Solvovio
{
  public class AddCardsMediator : ManagedMediator<IAddCardsView> {
    [Inject] public ICollections collections { get; set; }
    [Inject] public IUser user { get; set; }
    [Inject] public SaveUserSignal saveUser { get; set; }
    [Inject] public IUIState uiState { get; set; }
    [Inject] public BuyCardPackSignal buyCardPack { get; set; }
    [Inject] public BuyCardSignal buyCard { get; set; }
    [Inject] public UpdateCardOffersSignal updateCardOffers { get; set; }

    /// <summary>
    /// Display record for one pack: the tier of each card it holds in order, its price, and the
    /// localized strings the pack cell shows.
    /// </summary>
    public class CardPack {
      public string id;
      public List<Collection.Card.Tier> tiers;
      public int price;
      public string name;
      public string includes;
      public string[] tierContent;
      public string buyButton;
    }

    /// <summary>
    /// Display record for the offer block. The cards, prices and boughtTiers lists run in parallel,
    /// one entry per offer, in the order Rare, VeryRare, Legendary as DisplayCardPacks fills them.
    /// </summary>
    public class CardOfferData {
      public string title;
      public List<Collection.Card> cards;
      public List<int> prices;
      public List<bool> boughtTiers;
      public DateTime endTime;
      public TimerCountDownView.FormatTimerOutput outputFormatting;
      /// <summary>
      /// Called when the countdown reaches endTime; DisplayCardPacks passes a call to RefreshView
      /// here.
      /// </summary>
      public System.Action timerEndEvent;

      public CardOfferData(List<Collection.Card> newCards, List<int> newPrices, List<bool> newBoughtTiers, DateTime newEndTime, 
                           string newTitle, TimerCountDownView.FormatTimerOutput newOutputFormatting, System.Action newTimerEndEvent) 
      {
        cards = newCards;
        prices = newPrices;
        boughtTiers = newBoughtTiers;
        endTime = newEndTime;
        title = newTitle;
        outputFormatting = newOutputFormatting;
        timerEndEvent = newTimerEndEvent;
      }
    }

    #region Setup
    protected override void WireUp() {
      view.onClose += OnClose;
      view.onBuyCardPackClicked += OnBuyCardPackClicked;
      view.onBuyCardClicked += OnBuyCardClicked;
    }

    protected override void TearDown() {
      view.onClose -= OnClose;
      view.onBuyCardPackClicked -= OnBuyCardPackClicked;
      view.onBuyCardClicked -= OnBuyCardClicked;
    }

    /// <summary>
    /// Formats the remaining offer time as two-digit hours, minutes and seconds, so 1 h 5 min 9 s
    /// gives 01:05:09, and places it into the localized timer text.
    /// </summary>
    string TimerFormat(TimeSpan timeSpan) {
      string formattedText = string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
      return localizationService.GetText("ui_collections_shop_offer_timer", formattedText);
    }
    #endregion

    #region Refresh View
    public override void RefreshView() {
      DisplayCardPacks();
    }

    void DisplayCardPacks(){
      var packs = new List<CardPack>();
      foreach(var pack in collections.cardPacks){
        {//TierContent
          // Counts cards per tier, one slot per tier value 0 to 4. A pack holding Common, Common,
          // Rare yields counts 2, 0, 1, 0, 0 and the lines "2 x" and "1 x" followed by the tier
          // names; tiers with no cards get no line.
          int[] tierAndQuantity = new int[5];
          pack.content.ForEach(o => tierAndQuantity[(int)o]++);
          var tierContent = new List<string>();
          for(int i = 0; i < tierAndQuantity.Length; i++){
            if(tierAndQuantity[i] > 0){
              string name = localizationService.GetText(((Collection.Card.Tier)i).ToLocaKey());
              tierContent.Add(tierAndQuantity[i] + " x " + name);
            }
          }
          // The tiers list is copied, so the record does not share the configured pack's content
          // list; the pack's name key is built from its id.
          packs.Add(new CardPack {
            id = pack.id,
            tiers = new List<Collection.Card.Tier>(pack.content),
            price = pack.price,
            name = localizationService.GetText("ui_collections_shop_" + pack.id),
            includes = localizationService.GetText("ui_collections_shop_includes"),
            tierContent = tierContent.ToArray(),
            buyButton = localizationService.GetText("ui_collections_shop_button_buy"),
          });
        }
      }

      var cardOffers = new List<CardOfferData>();
      if(collections.cardOffersEnabled)
      {
        // The update signal goes out before the user's offer data is read below.
        updateCardOffers.Dispatch();

        // All three lists are built in the same tier order, so one index refers to the same offer
        // across cards, prices and bought flags.
        var boughtTiers = new List<bool>{
          user.cardOffers.boughtTiers[Collection.Card.Tier.Rare],
          user.cardOffers.boughtTiers[Collection.Card.Tier.VeryRare],
          user.cardOffers.boughtTiers[Collection.Card.Tier.Legendary]
        };

        var cards = new List<Collection.Card>{
          collections.GetCard(user.cardOffers.currentCardOffers[Collection.Card.Tier.Rare]),
          collections.GetCard(user.cardOffers.currentCardOffers[Collection.Card.Tier.VeryRare]),
          collections.GetCard(user.cardOffers.currentCardOffers[Collection.Card.Tier.Legendary])
        };

        var prices = new List<int>{
          user.cardOffers.currentPrices[Collection.Card.Tier.Rare],
          user.cardOffers.currentPrices[Collection.Card.Tier.VeryRare],
          user.cardOffers.currentPrices[Collection.Card.Tier.Legendary]
        };

        // The end time is stored as epoch time and converted for the countdown; when the countdown
        // runs out, its callback rebuilds the whole view.
        DateTime endTime = Time.FromEpochTime(user.cardOffers.endEventEpoch);
        var cardOffer = new CardOfferData(cards, prices, boughtTiers, endTime, localizationService.GetText("ui_collections_shop_offer_title"), TimerFormat, () => { RefreshView(); });
        cardOffers.Add(cardOffer);
      }

      // When offers are disabled the offer list is empty, so the view shows packs only.
      view.SetCardData(packs, cardOffers);
      view.titleText = localizationService.GetText("ui_collections_shop_title");
    }
    #endregion

    #region View Events
    void OnClose() {
      IfAcceptingInput(() =>
      {
        managedViewEvent.Dispatch("!Close");
      });
    }

    /// <summary>
    /// The pack is looked up before dispatch and captured by the success callback, which stores it
    /// as the purchased pack for the claim screen.
    /// </summary>
    void OnBuyCardPackClicked(string id) {
      IfAcceptingInput(() =>
      {
        var pack = collections.GetCardPack(id);
        // The callback uses these copies and the captured pack rather than reading the mediator's
        // members at the time it runs.
        var audioService_ = this.audioService;
        var managedViewEvent_ = this.managedViewEvent;
        var uiState_ = this.uiState;
        buyCardPack.Dispatch(true, ()=>
        {
          audioService_.Play(AudioId.SpendCurrency);
          uiState_.collections.purchasedCardPack = pack;
          uiState_.collections.referralClaimCard = UIState.Collections.Referral.CardShop;
          managedViewEvent_.Dispatch("!ClaimCards");
        }, pack);
      });
    }

    /// <summary>
    /// The price arrives from the clicked offer button and is passed on with the card.
    /// </summary>
    void OnBuyCardClicked(string cardId, int price) {
      IfAcceptingInput(() =>
      {
        var card = collections.GetCard(cardId);
        var audioService_ = this.audioService;
        var managedViewEvent_ = this.managedViewEvent;
        var uiState_ = this.uiState;
        buyCard.Dispatch(true, ()=>
        {
          audioService_.Play(AudioId.SpendCurrency);
          uiState_.collections.referralClaimCard = UIState.Collections.Referral.CardShop;
          // Unlike the pack path, this marks the claim as in progress and leaves purchasedCardPack
          // unchanged.
          uiState_.collections.cardClaimStatus = UIState.Collections.CardClaimStatus.Claiming;
          managedViewEvent_.Dispatch("!ClaimCards");
        }, card, price);
      });
    }

    void OnCardClaimComplete() {
      RefreshView();
    }
    #endregion
  }
}
