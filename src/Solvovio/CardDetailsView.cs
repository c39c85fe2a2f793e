/*
 * Displays three card slots (previous, current and next) plus the pack recommendation for the
 * centre card, and raises navigation and button events for its mediator. Draw order decides which
 * slot is on top: Awake puts the centre container last among its siblings, and each swap briefly
 * brings a side container forward before restoring the centre.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
  public class CardDetailsView : DragableView, ICardDetailsView {
    const string SWAP_LEFT_ANIMATION = "SwapCardsLeft";
    const string SWAP_RIGHT_ANIMATION = "SwapCardsRight";
    const float OFFSET_X = 100;

    public GameObject cardPrefab;
    public GameObject[] cardContainers;
    public TextMeshProUGUI titleLabel;
    public TextMeshProUGUI buttonLabel;

    public GameObject recommendPackContainer;
    public GameObject recommendPack001;
    public GameObject recommendPack002;

    public Animation swapCardsAnimation;

    CardView[] _cardViews;

    public event Action onClose = delegate { };
    public event Action onAddCards = delegate { };
    public event Action onGoLeft = delegate { };
    public event Action onGoRight = delegate { };

    public float swapDelay = 0.1f;

    public string titleText
    {
      set
      {
        titleLabel.text = value; 
      }
    }

    public string buttonLabelText
    {
      set
      {
        buttonLabel.text = value; 
      }
    }

    void Awake() {
      _cardViews = new CardView[3];

      for(int i = 0; i < 3; ++i) {
        GameObject cardContainer = ViewUtilitites.CreateChildObjectFromPrefab(cardPrefab, cardContainers[i]);
        // Placing the card first in its container draws it behind the container's other children.
        cardContainer.transform.SetAsFirstSibling();
        _cardViews[i] = cardContainer.GetComponent<CardView>();
      }

      cardContainers[1].transform.SetAsLastSibling();
    }

    public void SetupCard(int index, CardView.ViewData viewData) {
      if(viewData == null) {
        cardContainers[index].SetActive(false);
      }
      else {
        cardContainers[index].SetActive(true);
        _cardViews[index].Setup(viewData);
        if(index == 1){
          // Only the centre slot drives the recommendation; a value other than 1 or 2 hides the
          // whole block.
          recommendPackContainer.SetActive(viewData.recommendCardPack == 1 || viewData.recommendCardPack == 2);
          recommendPack001.SetActive(viewData.recommendCardPack == 1);
          recommendPack002.SetActive(viewData.recommendCardPack == 2);
        }
      }
    }

    public void AnimateSwap(int direction) {
      swapCardsAnimation.Play(direction <= 0 ? SWAP_LEFT_ANIMATION : SWAP_RIGHT_ANIMATION);
      // Stopping earlier routines keeps a previous swap's delayed reordering from running after
      // this one starts.
      StopAllCoroutines();
      StartCoroutine(SwapOrderRoutine(direction));
    }

    System.Collections.IEnumerator SwapOrderRoutine(int direction) {
      if(direction > 0) {
        // Going right, the left container comes to the front for swapDelay seconds; going left,
        // the right one does. After the delay the centre container is put back on top.
        cardContainers[0].transform.SetAsLastSibling();
      }
      else {
        cardContainers[2].transform.SetAsLastSibling();
      }

      yield return new WaitForSeconds(swapDelay);

      cardContainers[1].transform.SetAsLastSibling();
    }

    public void OnClose() {
      onClose();
    }

    public void OnAddCards() {
      onAddCards();
    }

    public override void OnGoLeft() {
      onGoLeft();
    }

    public override void OnGoRight() {
      onGoRight();
    }
  }
}
