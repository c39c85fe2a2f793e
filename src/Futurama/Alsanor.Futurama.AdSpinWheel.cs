/*
 * Plays the ad spin wheel's prize sequence: a pre-spin clip, a DOTween slowdown that lands the
 * wheel on the segment for a chosen prize, an optional jackpot flash, and then a reveal and fly-up
 * of a prize icon to a destination. Callers first hand over the icon and destination with
 * SetAnimatingPrize and then start with BeginSpinWheel; AnimateJackpotReward runs only the reward
 * part. The coroutines coordinate through fields: _isWheelSlowing keeps the arrow-deflection loop
 * alive during the slowdown, and _prizeId picks the landing angle, the arrow tuning and the icon's
 * start position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
    public class AdSpinWheel : MonoBehaviour
    {

        /// <summary>
        /// The wheel is one 24-degree jackpot segment plus eight 42-degree segments: 24 + 8 × 42 =
        /// 360.
        /// </summary>
        private const Int32 SEGMENT_COUNT = 9;
        private const Single SEGMENT_DEGREES = 42f;
        
        private const Single SPECIAL_SEGMENT_DEGREES = 24;

        /// <summary>
        /// The slowdown tween lasts this long. DoSlowingState's two waits, WHEEL_SLOWING_DURATION -
        /// 1 and then WHEEL_RESOLVE_OFFSET, add up to the same span.
        /// </summary>
        private const Single WHEEL_SLOWING_DURATION = 5f;
        private const Single WHEEL_NUM_SPINS = 2f;
        private const Ease WHEEL_SPIN_EASING = Ease.OutQuint;
        private const Single WHEEL_RESOLVE_OFFSET = 1f;

        private const Single PRIZE_FLYUP_DURATION = 1f;
        private const Single PRIZE_REVEAL_DURATION = 1.5f;

        private const Single JACKPOT_FLASH_DURATION = 1f;

        /// <summary>
        /// Arrow tuning for every prize except 0. It sets the horizontal range in which a pin
        /// deflects the arrow, negative because qualifying pins lie at greater x, and the peak tilt
        /// in degrees.
        /// </summary>
        private const Single ARROW_MOVEMENT_DISTANCE = -122;
        private const Single ARROW_MOVEMENT_ANGLE = -30;

        private const Single ARROW_MOVEMENT_DISTANCE_SPECIAL = -70;
        private const Single ARROW_MOVEMENT_ANGLE_SPECIAL = -20;



        public GameObject[] prizeIcons;
        public GameObject jackpotPrizePosition;
        public TextMeshProUGUI[] prizeLabels;
        public GameObject wheelRota;
        public GameObject spinButton;
        public AnimationClip wheelRotaPreSpin;
        public AnimationClip wheelSegmentsFlashing;
        public AnimationClip wheelLightsFlashing;
        public Animation wheelLightsAnim;
        public Animation arrowBounceAnim;
        public Animation puffAnim;
        public Animation jackpotGlowAnim;
        /// <summary>
        /// Both callbacks default to empty lambdas, so DoSpinWheel invokes them without null
        /// checks.
        /// </summary>
        public Action onApplyReward = () => { };
        public Action onSpinEnd = () => { };

        public Transform arrow;
        /// <summary>
        /// Searched in list order on every frame of DoArrowMovement; the first pin inside the
        /// deflection zone drives the arrow.
        /// </summary>
        public List<Transform> pins;

        private Animation _wheelAnim;

        private Vector3 _tempRotation;
        private Vector2 _tempSize;
        private Color _tempColor;

        /// <summary>
        /// Set by SetAnimatingPrize or AnimateJackpotReward and read by the reward coroutines.
        /// DoFlyUp nulls _animatingPrize at the end, so each reward run needs a prize handed in
        /// again.
        /// </summary>
        private Vector3 _prizeEndPosition;
        private GameObject _animatingPrize;
        private Boolean _isJackpot;
        private Boolean _isWheelSlowing;
        private Int32 _prizeId;

        private Boolean _useEndingPuffAnim;
        private Boolean _usejackpotPrizePosition;

        /// <summary>
        /// Tracks only the EasedReset rotation, so a repeated call can stop the previous ease
        /// first.
        /// </summary>
        private Coroutine _rotateToAngle;
        
        private void Awake()
        {
            _wheelAnim = wheelRota.GetComponent<Animation>();
        }
        
        /// <summary>
        /// DoShowReward and DoFlyUp use _animatingPrize without a null check, so SetAnimatingPrize
        /// must be called first. prizeId indexes prizeIcons and selects the landing angle through
        /// GetPrizeAngle.
        /// </summary>
        public void BeginSpinWheel(Int32 prizeId)
        {
            _prizeId = prizeId;
            StartCoroutine(DoSpinWheel());
        }

        public void SetAnimatingPrize(GameObject prizeIcon, Vector3 position, Boolean isJackpot, Boolean useEndingPuffAnim)
        {
            _animatingPrize = prizeIcon;
            _prizeEndPosition = position;

            _isJackpot = isJackpot;
            _useEndingPuffAnim = useEndingPuffAnim;
           
            _usejackpotPrizePosition = false;
        }

        /// <summary>
        /// Runs only the reward stage, with no spin. _isJackpot is overwritten with true, so the
        /// flash and glow always play here. Unless usePrizeStartPosition is true, the icon starts
        /// at prizeIcons[_prizeId], using whatever id was stored last.
        /// </summary>
        public void AnimateJackpotReward(GameObject prizeIcon,Vector3 position, Boolean isJackpot, Boolean useEndingPuffAnim, Boolean usePrizeStartPosition)
        {
            _animatingPrize = prizeIcon;
            _prizeEndPosition = position;
            _isJackpot = isJackpot;

            _useEndingPuffAnim = useEndingPuffAnim;
            _usejackpotPrizePosition = usePrizeStartPosition;

            _isJackpot = true;

            StartCoroutine(DoRewardingState());
        }

        public void SetupEventLabels(Boolean eventActive)
        {
            AdSpinEventLabelView[] eventLabels = gameObject.GetComponentsInChildren<AdSpinEventLabelView>(true);
            foreach (AdSpinEventLabelView label in eventLabels)
            {
                label.gameObject.SetActive(eventActive);
            }
        }

        public void Reset()
        {
            // Snaps to the jackpot segment's centre at 12 degrees, which puts the spin button at 0
            // through SetWheelRotation.
            SetWheelRotation(GetPrizeAngle(0));
        }

        public void EasedReset()
        {
            if (_rotateToAngle != null)
            {
                StopCoroutine(_rotateToAngle);
            }

            _rotateToAngle = StartCoroutine(RotateWheelToAngle(GetPrizeAngle(0), .5f));
        }

        private IEnumerator RotateWheelToAngle(float angle, float overTime)
        {
            // Unity reports this angle in the range 0 to 360, and the raw numbers are lerped, so
            // going from 339 to 12 sweeps back 327 degrees.
            float startAngle = wheelRota.transform.localEulerAngles.z;
            float timePassed = 0;
            
            while(timePassed < overTime)
            {
                // This is a sine ease-out: halfway through the time the ratio is sin(π/4) ≈ 0.71.
                float ratio = Mathf.Sin((timePassed / overTime) * Mathf.PI * 0.5f);
                
                SetWheelRotation(Mathf.Lerp(startAngle, angle, ratio));
                
                timePassed += Time.deltaTime;
                yield return null;
            }
            
            // The loop ends with a ratio below 1, so this call lands exactly on the target.
            SetWheelRotation(angle);
        }

        #region States

        private IEnumerator DoSpinWheel()
        {
            // Each stage is awaited in turn. onSpinEnd fires between the slowdown and the reward,
            // and onApplyReward fires after the reward animation ends.
            yield return StartCoroutine(DoPreSpinState());
            yield return StartCoroutine(DoSlowingState());
            onSpinEnd();
            yield return StartCoroutine(DoRewardingState());
            onApplyReward();
        }

        private IEnumerator DoPreSpinState()
        {
            _wheelAnim.Play(wheelRotaPreSpin.name);
            yield return new WaitForSeconds(wheelRotaPreSpin.length);
        }

        private IEnumerator DoSlowingState()
        {
            _isWheelSlowing = true;
            StartCoroutine(DoArrowMovement());

            // For prize 1, GetPrizeAngle gives 45, and 360 - 45 = 315. Adding two full turns gives
            // 1035, which is negated to -1035, equivalent to a final angle of 45.
            float prizeAngle = (360 - GetPrizeAngle(_prizeId));
            prizeAngle = (360 * 2) + prizeAngle;
            prizeAngle *= -1;
            // The getter reads transform.rotation.z, and the setter goes through SetWheelRotation
            // so the spin button follows the wheel. The WaitForCompletion result is not yielded,
            // so the waits below time this coroutine.
            DOTween.To(() => wheelRota.transform.rotation.z, v => SetWheelRotation(v), prizeAngle, WHEEL_SLOWING_DURATION).SetEase(WHEEL_SPIN_EASING).WaitForCompletion();
            yield return new WaitForSeconds(WHEEL_SLOWING_DURATION - 1f);
            // This flag is cleared one second before the tween ends, which stops DoArrowMovement;
            // the final wait covers that last second.
            _isWheelSlowing = false;
            yield return new WaitForSeconds(WHEEL_RESOLVE_OFFSET);
        }

        private IEnumerator DoRewardingState()
        {
            if(_isJackpot)
                yield return StartCoroutine(DoJackpotFlash());
            yield return StartCoroutine(DoShowReward());
            yield return StartCoroutine(DoFlyUp());
            // Yielding 0 waits one frame.
            yield return 0;
        }

        private IEnumerator DoArrowMovement()
        {
            Boolean isArrowInterpActive = false;
            float dist = _prizeId == 0 ? ARROW_MOVEMENT_DISTANCE_SPECIAL : ARROW_MOVEMENT_DISTANCE;
            float angle = _prizeId == 0 ? ARROW_MOVEMENT_ANGLE_SPECIAL : ARROW_MOVEMENT_ANGLE;

            while(_isWheelSlowing)
            {
                // A pin qualifies when its x and y are both greater than this object's and it lies
                // within |dist| horizontally. For example, with dist -122, a pin 61 units away
                // gives a dx of -61.
                Transform activePin = pins.Find((o) => (transform.position.x - o.position.x < 0 && transform.position.y - o.position.y < 0 && transform.position.x - o.position.x > dist));
                _tempRotation = arrow.transform.rotation.eulerAngles;
                _tempRotation.z = 0;
                if(activePin != null)
                {
                    // The bounce clip is stopped only when a pin is first caught and is restarted
                    // once no pin qualifies.
                    if(!isArrowInterpActive)
                    {
                        arrowBounceAnim.Stop();
                    }
                    isArrowInterpActive = true;
                    // The ratio dx / dist runs from 0 to 1 across the zone. In the example, -61 /
                    // -122 = 0.5, which with an angle of -30 tilts the arrow to -15 degrees.
                    _tempRotation.z = Mathf.Lerp(0, angle, (transform.position.x - activePin.position.x) / dist);
                }
                else if(isArrowInterpActive)
                {
                    isArrowInterpActive = false;
                    arrowBounceAnim.Play();
                }

                arrow.transform.localEulerAngles = _tempRotation;
                
                yield return new WaitForEndOfFrame();
            }
            // The arrow is levelled and the bounce clip resumes once the slowdown ends.
            _tempRotation.z = 0;
            arrow.transform.localEulerAngles = _tempRotation;
            arrowBounceAnim.Play();
        }

        private IEnumerator DoJackpotFlash()
        {
            // The name match is exact and case-insensitive. Each match must carry a
            // UIImageLegacyAnimationWrapper, or GetComponent returns null and setting enabled
            // throws.
            List<Image> flashingElements = new List<Image>(wheelRota.transform.GetComponentsInChildren<Image>()).FindAll((o) => o.name.ToLower() == "segment" || o.name.ToLower() == "prize");
            List<Color> flashingElementsStartingColor = new List<Color>(); 
            flashingElements.ForEach((o)=>{o.GetComponent<UIImageLegacyAnimationWrapper>().enabled = true; flashingElementsStartingColor.Add(o.color);});

            _wheelAnim.Play(wheelSegmentsFlashing.name);
            wheelLightsAnim.Play(wheelLightsFlashing.name);
           
            yield return new WaitForSeconds(JACKPOT_FLASH_DURATION);

            _wheelAnim.Stop();

            //Safest and recommended way to set animation back to the start state
            wheelLightsAnim[wheelLightsFlashing.name].normalizedTime = 0;;
            // Sampling at time 0 applies the clip's first frame before it stops, so the lights
            // rest in their start pose.
            wheelLightsAnim.Sample();
            wheelLightsAnim.Stop();

            int i=0;
            // The index i walks the saved colours in the same order they were recorded, restoring
            // each image's pre-flash colour.
            flashingElements.ForEach((o)=>{o.GetComponent<UIImageLegacyAnimationWrapper>().enabled = false; o.color= flashingElementsStartingColor[i++];});
        }

        private IEnumerator DoShowReward()
        {       
            if(_isJackpot)
            {
                jackpotGlowAnim.Play();
                // The wrapper is disabled at the end of this method even when no jackpot ran, so
                // jackpotGlowAnim needs one in every case.
                jackpotGlowAnim.GetComponent<UIImageLegacyAnimationWrapper>().enabled = true;
                yield return new WaitForSeconds(jackpotGlowAnim.clip.length);

                //Safest and recommended way to set animation back to the start state
                jackpotGlowAnim[jackpotGlowAnim.clip.name].time = 0;
                jackpotGlowAnim.Sample();
                jackpotGlowAnim.Stop();
            }   

            // The icon starts either at the fixed jackpot spot or at prizeIcons[_prizeId], which
            // must be a valid index.
            if(_usejackpotPrizePosition)
            {
                _animatingPrize.transform.position = jackpotPrizePosition.transform.position;
                _animatingPrize.transform.rotation = jackpotPrizePosition.transform.rotation;
            }
            else
            {
                _animatingPrize.transform.position = prizeIcons[_prizeId].transform.position;
                _animatingPrize.transform.rotation = prizeIcons[_prizeId].transform.rotation;
            }

            _animatingPrize.SetActive(true);
            TextMeshProUGUI text = _animatingPrize.GetComponentInChildren<TextMeshProUGUI>();
            Vector3 textPos = Vector3.zero;
            if(text != null)
            {
                // Alpha is set back to 1 because the previous reveal faded it to 0.
                text.alpha = 1;
                textPos =  text.transform.localPosition;
                var tween = DOTween.Sequence();
                // The text rises 100 world units while fading out, both over
                // PRIZE_REVEAL_DURATION. Its saved local position is restored after the waits
                // below.
                tween.Append(text.transform.DOMoveY(_animatingPrize.transform.position.y + 100, PRIZE_REVEAL_DURATION).SetEase(Ease.OutQuad));
                tween.Insert(0, DOTween.ToAlpha(()=> text.color, (v) =>  text.color = v, 0, PRIZE_REVEAL_DURATION).SetEase(Ease.InQuint));
            }

            Image icon = _animatingPrize.GetComponent<Image>();
            // Forces the icon fully opaque, then fades it to 0 over one second.
            SetAlphaImage(ref icon, 1);
            
            DOTween.To(() =>  icon.color.a, (v) => SetAlphaImage(ref icon, v), 0, 1f).SetEase(Ease.OutQuint);

            if(_usejackpotPrizePosition)
            {
                puffAnim.transform.position = jackpotPrizePosition.transform.position;
                puffAnim.transform.rotation = jackpotPrizePosition.transform.rotation;
            }
            else
            {
                puffAnim.transform.position = prizeIcons[_prizeId].transform.position;
                puffAnim.transform.rotation = prizeIcons[_prizeId].transform.rotation;
            }

            puffAnim.transform.localScale = Vector3.one;
            puffAnim.gameObject.SetActive(true);
            puffAnim.Play();
            yield return new WaitForSeconds(PRIZE_REVEAL_DURATION);
            // The text snaps back only after an extra half second, once its tween has ended.
            if(text != null)
            {
                yield return new WaitForSeconds(.5f);
                text.transform.localPosition = textPos;
            }

            puffAnim.gameObject.SetActive(false);
            jackpotGlowAnim.GetComponent<UIImageLegacyAnimationWrapper>().enabled = false;
        }

        /// <summary>
        /// Changes only alpha, keeping the RGB, and ignores a null image.
        /// </summary>
        private void SetAlphaImage(ref Image icon, float v)
        {
            if (icon != null)
            {
                _tempColor = icon.color;
                _tempColor.a = v;
                icon.color = _tempColor;
            }
        }

        private IEnumerator DoFlyUp()
        {
            
            Vector3 _targetPosition = _prizeEndPosition;
            var tween = DOTween.Sequence();
            // X and Y are tweened separately with different easings over the same second, so the
            // icon follows a curve. InBack on Y dips away before rushing up.
            tween.Append(_animatingPrize.transform.DOMoveY(_targetPosition.y, PRIZE_FLYUP_DURATION).SetEase(Ease.InBack));
            tween.Insert(0, _animatingPrize.transform.DOMoveX(_targetPosition.x, PRIZE_FLYUP_DURATION).SetEase(Ease.InQuad));
            yield return tween.WaitForCompletion();

            Image icon = _animatingPrize.GetComponent<Image>();
            SetAlphaImage(ref icon, 0);
            // Flashes the icon from 0 to full over 0.2 seconds, then hides it again and pauses for
            // a second.
            yield return DOTween.To(() =>  icon.color.a, (v) => SetAlphaImage(ref icon, v), 1f, 0.2f).SetEase(Ease.OutQuint).WaitForCompletion();
            SetAlphaImage(ref icon, 0);
            yield return new WaitForSeconds(PRIZE_FLYUP_DURATION);

            if(_useEndingPuffAnim)
            {
                puffAnim.transform.position = _animatingPrize.transform.position;
                puffAnim.transform.rotation = _animatingPrize.transform.rotation;
                puffAnim.transform.localScale = Vector3.one;
                puffAnim.gameObject.SetActive(true);
                puffAnim.Play();
            }
            
            // Once this reference is nulled, the next reward run needs the prize set again.
            _animatingPrize.SetActive(false);
            _animatingPrize = null;
            if(_useEndingPuffAnim)
            {
                // The puff is hidden only after its clip finishes.
                yield return new WaitForSeconds(puffAnim.clip.length);
                puffAnim.gameObject.SetActive(false);
            }            
        }
        #endregion

        /// <summary>
        /// Returns the centre angle of a prize's segment. Prize 0 is centred at 12. Every other
        /// prize n gives (n - 1) × 42 + 24 + 21, so prize 1 is 45, prize 2 is 87 and prize 8 is
        /// 339.
        /// </summary>
        private float GetPrizeAngle(int prize)
        {
            if (prize == 0) //Special case for jackpot
                return 12;
            return ((prize - 1) * SEGMENT_DEGREES) + SPECIAL_SEGMENT_DEGREES + (SEGMENT_DEGREES / 2);
        }

        private void SetWheelRotation(float angle)
        {
            _tempRotation = wheelRota.transform.localEulerAngles;
            _tempRotation.z = angle;
            wheelRota.transform.localEulerAngles = _tempRotation;
            // With prize 0 at 12, the button reads 0.
            _tempRotation.z = angle - 12; //Because the prize angle is "off-center" by 12 degrees.
            spinButton.transform.localEulerAngles = _tempRotation;
        }
    }

}
