/*
 * Shows the card shop cells and forwards their clicks. SetCardData destroys the cells from the
 * previous call, then creates one offer cell per offer record followed by one pack cell per pack
 * record under the content object. Each cell's buy click is relayed through this view's own events
 * to the mediator.
 */
using UnityEngine;
using TMPro;
using System;
using System.Collections.Generic;

namespace Alsanor.Solvovio
{
  public class AddCardsView : WireableView, IAddCardsView {

    public GameObject itemViewPrefab;
    public GameObject cardOfferViewPrefab;
    public GameObject content;
    public TextMeshProUGUI titleLabel;

    private List<GameObject> createdCells = new List<GameObject>();

    /// <summary>
    /// Empty default handlers let these events be raised when nothing has subscribed.
    /// </summary>
    public event Action onClose = delegate {};
    public event Action<string> onBuyCardPackClicked = delegate {};
    public event Action<string, int> onBuyCardClicked = delegate {};

    public string titleText {
      set {
        titleLabel.text = value;
      }
    }

    public void SetCardData(List<AddCardsMediator.CardPack> cardPacks, List<AddCardsMediator.CardOfferData> cardOfferData){
      foreach(GameObject cell in createdCells) {
        // The null check skips cells Unity has already destroyed; Destroy takes effect at the end
        // of the frame.
        if(cell != null) Destroy(cell);
      }
      createdCells.Clear();

      foreach(AddCardsMediator.CardOfferData offer in cardOfferData) {
        CardOfferView offerView = ViewUtilitites.CreateChildObjectFromPrefab(cardOfferViewPrefab, content).GetComponent<CardOfferView>();
        createdCells.Add(offerView.gameObject);
        offerView.onBuyCardClicked += OnBuyCardClicked;
        offerView.Init(offer);
      }

      foreach(AddCardsMediator.CardPack pack in cardPacks) {
        CardPackView packView = ViewUtilitites.CreateChildObjectFromPrefab(itemViewPrefab, content).GetComponent<CardPackView>();
        createdCells.Add(packView.gameObject);
        packView.onBuyClicked += OnBuyCardPackClicked;
        packView.Init(pack);
      }
    }

    public void OnClose() {
      this.onClose();
    }

    void OnBuyCardPackClicked(string id){
      this.onBuyCardPackClicked(id);
    }

    void OnBuyCardClicked(string cardId, int price){
      this.onBuyCardClicked(cardId, price);
    }
  }
}
