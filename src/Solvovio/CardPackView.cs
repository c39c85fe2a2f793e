/*
 * Fills one card pack cell from a pack record and raises the stored pack id when its buy button is
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Tacticsoft;
using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
  public class CardPackView : TableViewCell {
    [Serializable]
    public class Pack {
      public string id;
      public GameObject image;
    }

    public List<Pack> packImages;
    public List<Image> cardImages;
    public List<Sprite> cardSprites;
    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI includesLabel;
    public TextMeshProUGUI[] tierContentLabels;
    public TextMeshProUGUI priceLabel;
    public TextMeshProUGUI buyButtonLabel;

    public event Action<string> onBuyClicked = delegate {};

    string _id;

    public void Init(AddCardsMediator.CardPack packInfo) {
      _id = packInfo.id;

      // Only the image whose id matches the pack's id is shown.
      packImages.ForEach(o => o.image.SetActive(o.id == packInfo.id));
      for(int i = 0; i < packInfo.tiers.Count; i++) {
        // Each card slot, in pack order, gets the sprite at the card's tier value, so cardSprites
        // is ordered by tier.
        cardImages[i].sprite = cardSprites[(int)packInfo.tiers[i]];
      }

      titleLabel.text = packInfo.name;
      includesLabel.text = packInfo.includes;
      priceLabel.text = packInfo.price.ToString();
      // Labels past the number of tier lines keep their current text.
      for(int i = 0; i < packInfo.tierContent.Length; i++){
        tierContentLabels[i].text = packInfo.tierContent[i];
      }
      buyButtonLabel.text = packInfo.buyButton;
    }

    public void OnBuyClicked() {
      onBuyClicked(_id);
    }
  }
}
