/*
 * Runs each wheel event after that event's delay in a coroutine and returns the delay.
 * SetColorCount picks the light collection whose light count matches and hides the trigger object.
 * Later ActivateColor, Triggered and Dissolve events act on that chosen collection.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Alsanor.Futurama
{
    public class WheelView : ComponentEventReceiverBase
    {
        public WheelLightsCollectionView[] lightCollectionViews;
        public GameObject triggerObject;
        public SpriteRenderer backgroundSprite;

        private WheelLightsCollectionView _activeLightCollectionView;

        public override float OnEvent(ItemEvents.Event itemEvent)
        {
            StartCoroutine(ExecuteDelayed(itemEvent));
            return itemEvent.delay;
        }

        private IEnumerator ExecuteDelayed(ItemEvents.Event itemEvent)
        {
            yield return new WaitForSeconds(itemEvent.delay);
            switch (itemEvent.id)
            {
                case ItemEventId.SetColorCount:
                    int colorCount = (int)itemEvent.options["color_count"];
                    for (int i = 0; i < lightCollectionViews.Length; i++)
                    {
                        WheelLightsCollectionView lightView = lightCollectionViews[i];
                        // If several collections match, each is shown but the last one becomes
                        // active; if none match, the previous choice stays.
                        if (lightView.colorCount == colorCount)
                        {
                            lightCollectionViews[i].gameObject.SetActive(true);
                            _activeLightCollectionView = lightView;
                        }
                        else
                        {
                            lightCollectionViews[i].gameObject.SetActive(false);
                        }
                        // Every collection, shown or not, has all its lights hidden.
                        lightView.Reset();
                    }
                    triggerObject.SetActive(false);
                    break;
                case ItemEventId.ActivateColor:
                    ColorId colorId = (ColorId)((int)itemEvent.options["color"]);
                    _activeLightCollectionView.ActivateColor(colorId);
                    // The punch scales by up to 0.25 and returns to the original size within 0.5
                    // s.
                    _activeLightCollectionView.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0), 0.5f, 0, 1);
                    break;
                case ItemEventId.Triggered:
                    _activeLightCollectionView.Reset();
                    break;
                case ItemEventId.Dissolve:
                    _activeLightCollectionView.transform.DOScale(new Vector3(2, 2, 0), 1);
                    // FastBeyond360 keeps the full 2400 degrees, about 6.7 turns over 2 s, while
                    // the scale doubles in 1 s.
                    _activeLightCollectionView.transform.DORotate(new Vector3(0, 0, 2400), 2, RotateMode.FastBeyond360);
                    break;
            }
        }
    }
}
