/*
 * Small collection card tile. Setup picks one of three faces (uncollected, collected, locked) from
 * the card state, loads the card art, and tints the frame and lock image by tier. It also shows
 * the tier icons and sets alpha and materials. The showActive property can later swap materials to
 * grey the card out. OnPressed reports the stored card id to onPressed subscribers.
 */
namespace Alsanor.Futurama
{
  using UnityEngine;
  using UnityEngine.UI;
  using TMPro;
  using System;

  public class CardSmallView : MonoBehaviour 
  {
    public event Action<string> onPressed
    {
      add
      {
        _onPressed += value;
      }

      remove
      {
        _onPressed -= value;
      }
    }

    private const float CARD_TRADED_ALPHA = 0.5f;
    private const float CARD_NORMAL_ALPHA = 1.0f;
    private string _id;
    public GameObject uncollectedCard;
    public GameObject collectedCard;
    public GameObject lockedCard;
    public SpriteLibrary cardLibrary;
    public Image contentImage;
    public Image frame;
    public Image lockedImage;
    public Image[] rarityIcons;
    public Color[] rarityColors;
    public Color[] lockedRarityColors;
    public TextMeshProUGUI[] cardIdLabels;
    public Material normalMaterial;
    public Material lockedMaterial;
    public Material disabledMaterial;
    bool _showActive;
    /// <summary>
    /// Setting false swaps the art and icons to lockedMaterial and turns the frame grey. Setting
    /// true restores the materials but leaves the frame grey until Setup recolours it.
    /// </summary>
    public bool showActive
    {
      get
      {
        return _showActive;
      }

      set
      {
        if (value) 
        {
          contentImage.material = normalMaterial;

          foreach (var ico in rarityIcons) 
          {
            ico.material = normalMaterial; 
          }
        } else
        {
          contentImage.material = lockedMaterial;
          frame.color = UnityEngine.Color.grey;
          foreach (var ico in rarityIcons) 
          {
            ico.material = lockedMaterial; 
          }
        }

        _showActive = value;
      }
    }

    /// <summary>
    /// Starts as a no-op, and subscribers can only remove their own handlers, so OnPressed can
    /// invoke it without a null check.
    /// </summary>
    private Action<string> _onPressed = (string _) => {};

    public void Setup(Collection.Card card, Collection.Card.State state) 
    {
      _id = card.id;
      uncollectedCard.SetActive(state == Collection.Card.State.UncollectedAndUnknown);
      // Relies on enum order: every state declared after UncollectedAndUnknown counts as
      // collected, except Locked.
      collectedCard.SetActive(state > Collection.Card.State.UncollectedAndUnknown && state != Collection.Card.State.Locked);
      lockedCard.SetActive(state == Collection.Card.State.Locked);
      contentImage.sprite = cardLibrary.GetSpriteByName(string.Format("card{0}", card.id));
      // Both colour arrays need an entry for every tier, indexed by the tier's integer value.
      frame.color = rarityColors[(int)card.tier];
      lockedImage.color = lockedRarityColors[(int)card.tier];

      // Icons are cumulative: tier 2 shows icons 0, 1 and 2 and hides the rest.
      for (int i = 0; i < rarityIcons.Length; i++) 
      {
        if (i <= (int)card.tier) 
        {
          rarityIcons[i].gameObject.SetActive(true);
        } else 
        {
          rarityIcons[i].gameObject.SetActive(false);
        }
      }

      SetCardNumber(card.cardNumberText);
      var array = new System.Collections.Generic.List<Image>{contentImage, frame};
      array.AddRange(rarityIcons);
      // Only the Uncollected state draws at half alpha; every other state, Locked included, is
      // opaque.
      array.ForEach((o) => o.SetAlpha((state != Collection.Card.State.Uncollected) ? CARD_NORMAL_ALPHA : CARD_TRADED_ALPHA));
      var mat = state != Collection.Card.State.Locked ? normalMaterial : lockedMaterial;
      foreach(var icon in rarityIcons) {icon.material = mat;}
    }

    public void SetCardNumber(string cardNumber)
    { 
      foreach(TextMeshProUGUI text in cardIdLabels)
      {
        text.SetText(cardNumber);
      }
    }

    public void OnPressed()
    {
      _onPressed(_id);
    }
  }
}
