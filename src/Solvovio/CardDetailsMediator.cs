/*
 * Drives the card details screen, which shows the selected card between its previous and next
 * neighbours. RefreshView reads the card id from the shared UI state, looks up both neighbours,
 * and fills view slots 0, 1 and 2 with the previous, current and next card, hiding any slot that
 * has no card. Going left or right writes the neighbour's id back into the UI state before
 * refreshing, so the new card and its neighbours are recomputed, and then plays the swap
 * animation. Cards not yet known show placeholder text, and every shown card gets a recommended
 * pack number.
 */
using Strange.Extensions.Signal.Impl;
using System;

namespace Alsanor.Solvovio
{
  public class CardDetailsMediator : ManagedMediator<ICardDetailsView> {
    /// <summary>
    /// Longest episode text shown; PrettyTrim cuts longer text to this many characters, ellipsis
    /// included.
    /// </summary>
    const int MAX_EPISODE_LENGTH = 35;

    Collection.Card _previousCard = null;
    Collection.Card _currentCard = null;
    Collection.Card _nextCard = null;

    [Inject] public ICollections collections { get; set; }
    [Inject] public IUIState uiState { get; set; }

    #region Setup
    protected override void WireUp() {
      view.onClose += OnClose;
      view.onAddCards += OnAddCards;
      view.onGoLeft += OnGoLeft;
      view.onGoRight += OnGoRight;
      audioService.Play(AudioId.CollectionsDetailView);
    }

    protected override void TearDown() {
      view.onClose -= OnClose;
      view.onAddCards -= OnAddCards;
      view.onGoLeft -= OnGoLeft;
      view.onGoRight -= OnGoRight;
    }
    #endregion

    #region Refresh View
    public override void RefreshView() {
      _currentCard = collections.GetCard(uiState.collections.cardToShow);
      _nextCard = collections.GetNextCard(_currentCard);
      _previousCard = collections.GetPreviousCard(_currentCard);

      view.titleText = localizationService.GetText("ui_collectible_details_title");
      view.buttonLabelText = localizationService.GetText("ui_collectible_details_button");

      string unknownText = localizationService.GetText("ui_collectible_details_unknown");
      SetupCard(0, _previousCard, unknownText);
      SetupCard(1, _currentCard, unknownText);
      SetupCard(2, _nextCard, unknownText);
    }

    void SetupCard(int index, Collection.Card card, string unknownText) {
      if (card != null)
      {
        Collection.Card.State state = collections.GetCardState(card.id);

        // The recommendation compares the card's tier with the highest tier in the current card's
        // collection.
        int recommendCardPack = GetRecommendCardPack(card, collections.GetCollection(_currentCard.collection));

        // Cards in the Initial or Locked state show the placeholder in place of name, episode,
        // quote and author.
        bool isKnown = state != Collection.Card.State.Initial && state != Collection.Card.State.Locked;
        this.view.SetupCard(index, new CardView.ViewData
        {
          card = card,
          state = state,
          clamingCard = false,
          nameText = isKnown ? localizationService.GetText("ui_collectible_card_name_" + card.id) : unknownText,
          collectionText = localizationService.GetText("ui_collection_name_" + card.collection),
          rarityText = localizationService.GetText(card.tier.ToLocaKey()),
          stateText = localizationService.GetText(state.ToLocaKey()),
          episodeText = isKnown ? PrettyTrim(localizationService.GetText(card.episode), MAX_EPISODE_LENGTH) : unknownText,
          quoteText = isKnown ? localizationService.GetText("ui_collectible_card_quote_" + card.id) : unknownText,
          authorText = isKnown ? localizationService.GetText("ui_collectible_card_author_" + card.id) : unknownText,
          rarityLabel = localizationService.GetText("ui_collectible_rarity"),
          stateLabel = localizationService.GetText("ui_collectible_state"),
          episodeLabel = localizationService.GetText("ui_collectible_episode"),
          recommendCardPack = recommendCardPack
        });
      }
      else
      {
        this.view.SetupCard(index, null);
      }
    }

    /// <summary>
    /// Returns 1 for Common and Uncommon and 2 for VeryRare and Legendary. For Rare it returns 1
    /// only when no card in the collection has a higher tier, so a collection holding Common, Rare
    /// and Legendary cards makes a Rare card recommend pack 2. Other tier values return 0, which
    /// the view treats as no recommendation.
    /// </summary>
    static int GetRecommendCardPack(Collection.Card card, Collection collection) {
      int cardCount = collection.cards.Count;

      Collection.Card.Tier highestTier = Collection.Card.Tier.Common;
      for (int i = 0; i < cardCount; ++i) {
        highestTier = (Collection.Card.Tier)Math.Max((int)highestTier, (int)(collection.cards[i].tier));
      }

      int recommendCardPack = 0;
      switch (card.tier) {
        case Collection.Card.Tier.Common:
        case Collection.Card.Tier.Uncommon:
          recommendCardPack = 1;
          break;
        case Collection.Card.Tier.Rare:
          recommendCardPack = highestTier <= card.tier? 1 : 2;
          break;
        case Collection.Card.Tier.VeryRare:
        case Collection.Card.Tier.Legendary:
          recommendCardPack = 2;
          break;
      }

      return recommendCardPack;
    }

    void OnGoLeft() {
      // Does nothing at the start of the list or while input is blocked.
      if (_previousCard == null || !IsAcceptingInput())
        return;

      uiState.collections.cardToShow = _previousCard.id;
      RefreshView();
      view.AnimateSwap(-1);
      audioService.Play(AudioId.CollectionsSwipeThroughCards);
    }

    void OnGoRight() {
      if (_nextCard == null || !IsAcceptingInput())
        return;

      uiState.collections.cardToShow = _nextCard.id;
      RefreshView();
      view.AnimateSwap(1);
      audioService.Play(AudioId.CollectionsSwipeThroughCards);
    }

    #endregion

    #region View Events
    void OnClose() {
      IfAcceptingInput(() => {
        managedViewEvent.Dispatch("!Close");
      });
      // The sound plays even when input is not accepted and no close event is sent.
      audioService.Play(AudioId.CollectionsDetailView);
    }

    void OnAddCards() {
      IfAcceptingInput(() => {
        managedViewEvent.Dispatch("!AddCards"); 
      });
    }

    string PrettyTrim(string original, int length){
      string ending = "...";
      if(original.Length <= length){
        return original;
      }
      // A 40-character text trimmed to length 35 keeps its first 32 characters and appends the
      // three dots, giving 35 characters.
      return original.Substring(0, length - ending.Length) + ending;
    }
    #endregion
  }
}
