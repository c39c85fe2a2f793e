/*
 * One segment of the progress bar: a fill image, a background, a card marker and a double-cards
 * icon. Its methods widen the segment and set or animate its fill.
 */
namespace Alsanor.Futurama
{
  using System.Collections;
  using System.Collections.Generic;
  using DG.Tweening;
  using TMPro;
  using UnityEngine;
  using UnityEngine.UI;

  public class CollectiblesProgressItem : MonoBehaviour 
  {
    public CollectiblesProgressCardView cardView;
    public GameObject fillContainer;
    public GameObject backgroundContainer;
    public GameObject doubleCardsEventIcon;
    private const float FILL_DURATION = 1f;

    /// <summary>
    /// Multiplies the current width, so repeated calls compound: a factor of 3 on a width of 40
    /// gives 120, then 360.
    /// </summary>
    public void SetWidthScaleFactor(float widthScaleFactor)
    {
      Vector2 size = backgroundContainer.GetComponent<RectTransform>().sizeDelta;
      backgroundContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);
      size = fillContainer.GetComponent<RectTransform>().sizeDelta;
      fillContainer.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * widthScaleFactor, size.y);
    }

    public void SetCardActive(bool active)
    {
      cardView.gameObject.SetActive(active);
    }

    public void SetProgressComplete(bool isComplete)
    {
      Image fill = fillContainer.GetComponent<Image>();
      fill.fillAmount = isComplete ? 1f : 0f;
    }

    /// <summary>
    /// Restarts the fill from empty and yields until the DOTween fill to full finishes. A caller
    /// that yields on this therefore waits the whole FILL_DURATION.
    /// </summary>
    public IEnumerator DoAnimateProgress()
    {
      Image fill = fillContainer.GetComponent<Image>();
      fill.fillAmount = 0f;

      Tweener tween = fill.DOFillAmount(1f, FILL_DURATION);
      tween.Play();
      yield return tween.WaitForCompletion();
    }
  }
}
