/*
 * Fills the offer cell's buttons from an offer record, one button per offer by index, starts the
 * countdown to the offer end, and forwards button clicks to its own event.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
  public class CardOfferView : TableViewCell
  {
    public List<CardOfferButtonView> buyButtons;
    public TimerCountDownView nextOfferTimer;
    public TextMeshProUGUI cardOffersTitle;

    public event Action<string, int> onBuyCardClicked = delegate {};

    public void Init(AddCardsMediator.CardOfferData cardOfferData){
      for(int i = 0; i < buyButtons.Count; i++){
        // Buttons beyond the number of offered cards are left as they were.
        if(i < cardOfferData.cards.Count){
          buyButtons[i].cardContainer.Setup(cardOfferData.cards[i], Collection.Card.State.Collected);
          buyButtons[i].price = cardOfferData.prices[i];
          buyButtons[i].card = cardOfferData.cards[i];
          buyButtons[i].priceLabel.text = cardOfferData.prices[i].ToString();
          // A bought offer is shown inactive, with the bought image in place of the currency icon.
          buyButtons[i].showActive = !cardOfferData.boughtTiers[i];
          // Only unbought offers get a click handler, so a bought button raises nothing here.
          // Calling Init again replaces the handler rather than adding a second one.
          buyButtons[i].onBuyCardPackClicked -= OnBuyCardClicked;
          if(!cardOfferData.boughtTiers[i]){
            buyButtons[i].onBuyCardPackClicked += OnBuyCardClicked;
          }
        }
      }
      // The timer uses the record's end time, end callback and text formatter.
      nextOfferTimer.Setup(cardOfferData.endTime, cardOfferData.timerEndEvent, cardOfferData.outputFormatting);
      cardOffersTitle.text = cardOfferData.title;
    }

    public void OnBuyCardClicked(string cardId, int price){
      onBuyCardClicked(cardId, price);
    }
  }
}
