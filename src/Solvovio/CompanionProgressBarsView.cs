/*
 * Drives a charge bar whose image fill is the inverse of progress. It either tweens the fill or
 * sets it directly, and it plays a full-charge animation that pulls the fill back a little before
 * emptying it and then calls a callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    public class CompanionProgressBarsView : MonoBehaviour
    {
        public Image progressSprite;

        private Sequence _sequence;
        public float tweenDuration = 0.3f;


        public float fullChargeBackLength = 0.15f;
        public float fullChargeBackDuration = 0.3f;
        public float fullChargeSpeedFactor = 0.6f;

        public bool isPlaying { get { return _sequence != null && _sequence.IsPlaying(); } }

        public void SetProgress(float progress, bool animate = true)
        {
            // Progress 0.45 becomes a fillAmount of 0.55, so the fill shrinks as the charge rises.
            float invertedProgress = 1f - progress;

            if (animate)
            {
                _sequence = DOTween.Sequence();

                _sequence.Append(progressSprite.DOFillAmount(invertedProgress, tweenDuration));

                _sequence.Play();
            }
            else
            {
                progressSprite.fillAmount = invertedProgress;
            }
        }

        public void AnimateFullCharge(TweenCallback onFinishCallback)
        {
            // At a fill of 0.01 or less the bar counts as full, and the callback is not invoked.
            if (progressSprite.fillAmount <= 0.01f)
            {
                Log.Info("COMPANION CHARGE BAR IS ALREADY FULL!");
                return;
            }

            _sequence = DOTween.Sequence();

            float fillAmountBefore = progressSprite.fillAmount;
            _sequence.Append(progressSprite.DOFillAmount(fillAmountBefore + fullChargeBackLength, fullChargeBackDuration).SetEase(Ease.OutCubic));
            // Example: from a fill of 0.55 it tweens up to 0.70 over 0.3 seconds, then to 0 in
            // 0.55 × 0.6 = 0.33 seconds, so the drain time scales with the remaining fill.
            _sequence.Append(progressSprite.DOFillAmount(0, fillAmountBefore* fullChargeSpeedFactor).SetEase(Ease.InQuad));

            _sequence.OnComplete(onFinishCallback);

            _sequence.Play();
        }
    }
}
