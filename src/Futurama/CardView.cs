/*
 * Full-size card detail view filled from a ViewData bundle. Setup chooses which image container to
 * show, loads the card art, colours three rarity backgrounds by tier, toggles the tier icons and
 * decorations, and copies prepared strings into the text fields. OnPressed sends the stored card
 * id to onPressed subscribers. Their delegate starts as a no-op, so invoking it never needs a null
 * check.
 */
namespace Alsanor.Futurama
{
  using System;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  public class CardView : MonoBehaviour 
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
    
    public SpriteLibrary cardLibrary;
    public GameObject lockedImageContainer;
    public GameObject uncollectedImageContainer;
    public Image contentImage;
    public GameObject[] rarityIcons;
    public GameObject[] rarityDecoration;
    public Image rarityBackground;
    public Image rarityBackgroundDark;
    public Image rarityBackgroundLight;
    public Color[] rarityColors;
    public Color[] rarityColorsLight;
    public Color[] rarityColorsDark;
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI cardIdText;

    public TextMeshProUGUI rarityLabel;
    public TextMeshProUGUI rarityText;
    public TextMeshProUGUI stateLabel;
    public TextMeshProUGUI stateText;
    public TextMeshProUGUI episodeLabel;
    public TextMeshProUGUI episodeText;
    public TextMeshProUGUI collectionText;

    public TextMeshProUGUI quoteText;

    public TextMeshProUGUI authorText;
    private string _id;

    private Action<string> _onPressed = (string _) => {};

    public void Setup(ViewData viewData) 
    {
      var card = viewData.card;
      _id = card.id;
      // All three containers are hidden first so that exactly one is re-enabled below, whatever an
      // earlier Setup left showing.
      uncollectedImageContainer.SetActive(false);
      lockedImageContainer.SetActive(false);
      contentImage.gameObject.SetActive(false);

      // A card being claimed shows its art even when its state is Locked or UncollectedAndUnknown.
      if(viewData.clamingCard)
      {
        contentImage.gameObject.SetActive(true);
      } else
      {
      switch(viewData.state)
      {
        case Collection.Card.State.Locked:
          lockedImageContainer.SetActive(true);
        break;
        case Collection.Card.State.UncollectedAndUnknown:
          uncollectedImageContainer.SetActive(true);
        break;
        default:
          contentImage.gameObject.SetActive(true);
        break;
      }
      }
      
      // The sprite is assigned whichever container ends up visible.
      contentImage.sprite = cardLibrary.GetSpriteByName(string.Format("card{0}", card.id));

      rarityBackground.color = GetColor(card.tier, rarityColors);
      rarityBackgroundDark.color = GetColor(card.tier, rarityColorsDark);
      rarityBackgroundLight.color = GetColor(card.tier, rarityColorsLight);

      for (int i = 0; i < rarityIcons.Length; i++) 
      {
        // Icons accumulate up to the tier, so tier 1 shows icons 0 and 1. The decoration loop
        // below shows only the single entry that matches the tier.
        bool isActive = i <= (int)card.tier;
        rarityIcons[i].SetActive(isActive);
      }

      for (int i = 0; i < rarityDecoration.Length; i++) 
      {
        bool isActive = (i == (int)card.tier);
        rarityDecoration[i].SetActive(isActive);
      }

      // Strings are used exactly as given; this view does no localisation or formatting of its
      // own.
      nameText.text = viewData.nameText;
      collectionText.text = viewData.collectionText;
      rarityText.text = viewData.rarityText;
      stateText.text = viewData.stateText;
      quoteText.text = viewData.quoteText;
      authorText.text = viewData.authorText;
      episodeText.text = viewData.episodeText;
      cardIdText.text = viewData.card.cardNumberText;

      rarityLabel.text = viewData.rarityLabel;
      stateLabel.text = viewData.stateLabel;
      episodeLabel.text = viewData.episodeLabel;

    }

    /// <summary>
    /// Returns colors[tier], or white when the array has no entry for that tier, for example tier 3
    /// with a three-colour array.
    /// </summary>
    private Color GetColor(Collection.Card.Tier tier, Color[] colors)
    {
      int id = (int)tier;
      if(id >= colors.Length)
      {
        return Color.white;
      }

      return colors[id];
    }

    public void AnimateUnlock()
    {
    }

    public void OnPressed()
    {
      _onPressed(_id);
    }

    /// <summary>
    /// Input for Setup: the card, its collection state, a claiming flag that overrides the state's
    /// choice of image, and ready-made display strings for every label.
    /// </summary>
    public class ViewData
    {
      public Collection.Card card;
      public Collection.Card.State state;
      public bool clamingCard;
      public int hardCurrencyValue;

      public string nameText;
      public string collectionText;
      public string rarityText;
      public string stateText;
      public string quoteText;
      public string authorText;
      public string episodeText;

      public string rarityLabel;
      public string stateLabel;
      public string episodeLabel;
      public int recommendCardPack;
    }
  }
}
