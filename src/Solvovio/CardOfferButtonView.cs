/*
 * One offer button that shows a card and its price and raises the card id and price when clicked;
 * showActive switches it between the buyable and bought looks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
  public class CardOfferButtonView : MonoBehaviour
  {
    public CardSmallView cardContainer;
    public TMPro.TextMeshProUGUI priceLabel;
    public Collection.Card card;
    public int price;
    public GameObject currencyIcon;
    public GameObject boughtImage;
    public Material disabledMaterial;

    public event System.Action<string, int> onBuyCardPackClicked = delegate {};

    bool _showActive;

    public void OnBuyClicked() {
      onBuyCardPackClicked(card.id, price);
    }

    public bool showActive {
      get{
        return _showActive;
      }

      set{
        // Button styling changes only if a Button component is present; the card view and the
        // stored flag are updated either way.
        var button = GetComponent<Button>();
        if(button != null){
          button.interactable = value;
          currencyIcon.SetActive(value);
          boughtImage.SetActive(!value);
          if(value) {
            button.image.material = null;
          }
          else {
            button.image.material = disabledMaterial;
          }
        }

        cardContainer.showActive = value;

        _showActive = value;
      }
    }
  }
}
