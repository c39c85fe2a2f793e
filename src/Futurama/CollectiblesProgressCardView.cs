/*
 * Card marker on the progress bar that shows a single tier icon, dimmed or at full alpha depending
 * on unlock status. The tier stays public so that a reward copy can be initialised from it.
 */
namespace Alsanor.Futurama
{
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  public class CollectiblesProgressCardView : MonoBehaviour 
  {
    public float lockedAlpha;
    public float unlockedAlpha;
    public GameObject cardContent;
    public GameObject[] rarityIcons;
    public Collection.Card.Tier tier;

    private Color _color = Color.white;

    public void Init(Collection.Card.Tier tier, bool unlocked)
    {
      this.tier = tier;
      for (int i = 0; i < rarityIcons.Length; i++) 
      {
        // Unlike the card views, only the icon matching the tier is shown, not every lower one.
        rarityIcons[i].SetActive(i == (int)tier);
      }
      SetUnlockStatus(unlocked);
    }

    public void SetUnlockStatus(bool unlocked)
    {
      float alpha = unlocked ? unlockedAlpha : lockedAlpha;
      for (int i = 0; i < rarityIcons.Length; i++) 
      {
        Image image = rarityIcons[i].GetComponent<Image>();
        SetAlpha(ref image, alpha);
      }
    }

    private void SetAlpha(ref Image image, float alpha)
    {
      // Color is a struct, so it is read, changed and written back.
      _color = image.color;
      _color.a =alpha;
      image.color = _color;
    }
  }
}
