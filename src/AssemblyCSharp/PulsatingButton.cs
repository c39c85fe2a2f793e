/*
 * Drives a looping scale-and-alpha pulse on the Button attached to the same GameObject. Start
 * records the button's starting scale and image colour and then launches Pulsate. Pulsate
 * repeatedly eases the button toward maxScale and maxAlpha, then toward minScale and minAlpha,
 * with each leg taking pulsatePeriod seconds of frame time. OnEnable restarts the coroutine only
 * after Start has succeeded, so re-enabling the object resumes pulsing from the recorded starting
 * state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
    public class PulsatingButton : MonoBehaviour
    {
        private Button _targetButton;
        public float pulsatePeriod;

        public float minScale = 1.0f;
        public float maxScale = 1.0f;
        public float minAlpha = 1.0f;
        public float maxAlpha = 1.0f;

        /// <summary>
        /// Becomes true only once a Button was found and the first pulse started. This guards
        /// OnEnable, which Unity calls before Start on first activation, when nothing has been
        /// recorded yet.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Holds the scale and the full colour recorded in Start. Every restart of Pulsate snaps
        /// back to these values before it computes its targets.
        /// </summary>
        private Vector3 _initalScale;
        private Color _initialAlpha;

        void Start()
        {
            _targetButton = GetComponent<Button>();
            // Without a Button nothing is recorded, no coroutine runs and _initialized stays
            // false, so OnEnable never starts one either.
            if(_targetButton != null)
            {
                _initalScale = _targetButton.transform.localScale;
                _initialAlpha = _targetButton.image.color;
                StartCoroutine(Pulsate());
                _initialized = true;
            }
        }

        IEnumerator Pulsate()
        {
            Color startAlpha = _initialAlpha;
            Vector3 startScale = _initalScale;

            // Snaps back to the recorded state, so the targets below come from the original values
            // rather than from wherever an interrupted pulse left off.
            _targetButton.image.color = _initialAlpha;
            _targetButton.transform.localScale = _initalScale;
           
            // Keeps the image's RGB and changes only alpha. The targets stay fixed while this
            // coroutine lives; for example, an initial scale of 1 with maxScale 1.2 and minScale
            // 0.9 gives targets of 1.2 and 0.9.
            Color minAlphaTarget = new Color(_targetButton.image.color.r, _targetButton.image.color.g, _targetButton.image.color.b, minAlpha);
            Color maxAlphaTarget = new Color(_targetButton.image.color.r, _targetButton.image.color.g, _targetButton.image.color.b, maxAlpha);
            var largeScaleTarget = _targetButton.transform.localScale * maxScale;
            var smallScaleTarget = _targetButton.transform.localScale * minScale;

            float timePassed = 0;
            while (true)
            {
                startScale= _targetButton.transform.localScale;
                startAlpha= _targetButton.image.color;
                timePassed = 0;
                // The lerp ratio stays below 1, so each leg stops just short of its target, and
                // the next leg starts from the last value written. With pulsatePeriod 1 and
                // maxScale 1.2 from scale 1, half a second in gives scale 1.1. A pulsatePeriod of
                // zero or less skips both legs, leaving the button static.
                while (timePassed < pulsatePeriod)
                {
                    _targetButton.transform.localScale = Vector3.Lerp(startScale, largeScaleTarget, (timePassed / pulsatePeriod));
                    _targetButton.image.color = Color.Lerp(startAlpha, maxAlphaTarget, timePassed / pulsatePeriod);
                    
                    timePassed += Time.deltaTime;
                    yield return null;
                }
                
                startScale= _targetButton.transform.localScale;
                startAlpha= _targetButton.image.color;
                timePassed = 0;
                yield return null;
                while (timePassed < pulsatePeriod)
                {
                    _targetButton.transform.localScale = Vector3.Lerp(startScale, smallScaleTarget, (timePassed / pulsatePeriod));
                    _targetButton.image.color = Color.Lerp(startAlpha, minAlphaTarget, timePassed / pulsatePeriod);

                    timePassed += Time.deltaTime;
                    yield return null;
                }
               
                yield return null;
            }
        }

        void OnEnable()
        {
            if(_initialized)
            {
                // Clears any pulse still running before starting a fresh one, so two coroutines
                // never write scale and colour at the same time.
                StopAllCoroutines();
                StartCoroutine(Pulsate());
            }
        }
    }
}
