/*
 * Passes charge values on to the bar. A partial charge is scaled so the top tenth stays empty, and
 * exactly 1 starts the full-charge animation, which ends with a camera shake; new values are
 * ignored while that runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    public class CompanionProgressView : MonoBehaviour
    {
        private const string ANIMATION_TRANSITION = "show";

        public CompanionProgressBarsView bar;
        public float progressBarMultiplier = 0.9f; //10% stay empty

        private bool _isAnimating;

        private CameraShake _cameraShake;

        /// <summary>
        /// Starts at -1 so that any first progress from 0 to 1 counts as new; it stores the scaled
        /// value sent to the bar, e.g. 0.5 is kept as 0.45.
        /// </summary>
        private float _value = -1.0f;

        private void Awake()
        {
            _cameraShake = FindObjectOfType<CameraShake>();
            bar.SetProgress(0, false);
        }

        public void SetProgress(float progress)
        {
            if (!_isAnimating)
            {
                if (progress != _value)
                {
                    if (progress == 1f)
                    {
                        _isAnimating = true;
                        bar.AnimateFullCharge(AnimationFinished);
                    }
                    else
                    {
                        progress = progress * progressBarMultiplier;
                        bar.SetProgress(progress);
                    }

                    _value = progress;
                }
            }
        }

        public void AnimationFinished()
        {
            // Shakes the camera for the default 0.3 seconds, then lets SetProgress accept values
            // again.
            _cameraShake.StartShake();
            _isAnimating = false;
        }
    }
}
