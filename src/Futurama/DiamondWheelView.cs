/*
 * Drives a prize-wheel popup. Setup fills the wheel labels from the prize list, shows either the
 * live wheel or a timer wheel depending on ad availability, and builds the jackpot bar. A spin
 * runs in three steps: the spin button raises onSpinButtonPressed, BeginSpinWheel records the
 * winning index, and OnSpinEnd looks that index up in the stored prizes. OnSpinEnd then picks the
 * icon and fly-to position before handing them to the wheel. Show and Hide share one coroutine
 * slot and the _isAnimating flag, so a new call cancels the animation still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using static Alsanor.Solvovio.Settings.AdSpin;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class DiamondWheelView : WireableView, ISpinView
    {
        /// <summary>
        /// Each event starts with an empty delegate, so Invoke is safe even when nothing has
        /// subscribed.
        /// </summary>
        public event Action onSpinButtonPressed = delegate { };
        public event Action onSpinEnd = delegate { };
        public event Action onApplyReward = delegate { };
        public event Action onClose = delegate { };
        public event Action onSwitchWheel = delegate { };
 
        public AdSpinWheel wheel;
        public GameObject timerWheel;
        public TextMeshProUGUI timerWheelLabel;
        public TextMeshProUGUI devilLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI titleAdditionLabel;
        public TextMeshProUGUI buttonLabel;
        public Button spinButton;
        public Button toggleWheelButton;
        public Material spinButtonLockedMaterial;
        public TextMeshProUGUI spinButtonLabel;
        public GameObject prizeEndPositionCash;
        public GameObject prizeEndPositionLives;
        public GameObject prizeEndPositionBoost;
        public JackpotProgressView jackpotProgressView;
        public GameObject prizeDoomba;
        public GameObject prizeSuperSloom;
        public GameObject prizeSpheroboom;
        public GameObject prizeCash;
        public GameObject prizeLives;
        public GameObject prizeCardPack;
        public GameObject prizeCardPackPremium;
        public GameObject prizeBoosterPack;
        public GameObject prizeFreeSpin;
        public TextMeshProUGUI prizeCashLabel;
        public TextMeshProUGUI spinPriceLabel;
        public TextMeshProUGUI jackpotRewardQuantityLabel;
        public TextMeshProUGUI[] unlimitedLivesMinutesLabels;
        public Animation headLineLightsAnim;

        public RectTransform speechbubble;
        public RectTransform speechbubbleArrow;
        
        public List<GameObject> jackpotPrizes;
        public List<GameObject> animatingJackpotPrizes;
        
        /// <summary>
        /// Set by Setup and read by OnSpinEnd, so Setup must run before any spin finishes.
        /// </summary>
        private List<Prize> _prizes;
        /// <summary>
        /// Winning index recorded by BeginSpinWheel; it must be a valid index into _prizes.
        /// </summary>
        private int _prizeId;
        private Animator _animator;
        private bool _isAnimating;

        public string devilText
        {
            // A hidden bubble (scale zero) or one still growing (x below 1) is tweened to full
            // size over 0.2 s. A bubble already at full size gets a short punch instead, so a new
            // line of text still draws the eye.
            set
            {
                speechbubbleArrow.gameObject.SetActive(true);
                if (speechbubble.localScale == Vector3.zero)
                    speechbubble.DOScale(new Vector3(1, 1, 0), 0.2f);
                else if (speechbubble.localScale.x < 1)
                    speechbubble.DOScale(new Vector3(1, 1, 0), 0.2f);
                else
                    speechbubble.DOPunchScale(new Vector3(-0.5f, -0.5f, 0), 0.35f, 0, 1);

                devilLabel.text = value;
            }
        }

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string titleAdditionText
        {
            set { titleAdditionLabel.text = value; }
        }

        public string buttonText
        {
            set { buttonLabel.text = value; }
        }

        public string unlimitedLivesMinutesText
        {
            set
            {
                foreach (TextMeshProUGUI unlimitedLivesMinutesLabel in unlimitedLivesMinutesLabels)
                {
                    unlimitedLivesMinutesLabel.text = value;
                }
            }
        }

        /// <summary>
        /// Constant tag that identifies this wheel to callers of ISpinView.
        /// </summary>
        public string trackingType
        {
            get { return "d_wheel"; }
        }

        public int spinPrice
        {
            set { spinPriceLabel.text = value.ToString(); }
        }
        
        /// <summary>
        /// Both button properties read and write the same serialized fields the inspector sets.
        /// </summary>
        public Button switchWheelButton
        {
            get { return toggleWheelButton; }
            set { toggleWheelButton = value; }
        }

        public Button wheelSpinButton
        {
            get { return spinButton; }
            set { spinButton = value; }
        }

        public AdSpinWheel wheelObject
        {
            get { return wheel; }
        }

        public bool isAnimating
        {
            get { return _isAnimating; }
        }

        /// <summary>
        /// The wheel's end-of-spin and reward events are routed through this view, which adds prize
        /// selection before passing them on; OnDestroy removes the same handlers.
        /// </summary>
        void Awake()
        {
            wheel.onApplyReward += OnApplyReward;
            wheel.onSpinEnd += OnSpinEnd;
            _animator = GetComponent<Animator>();
        }

        void OnDestroy()
        {
            wheel.onApplyReward -= OnApplyReward;
            wheel.onSpinEnd -= OnSpinEnd;
        }

        /// <summary>
        /// The wheel and the spin button are usable only when the status is AdsAvailable; for any
        /// other status SetWheelActive shows the timer wheel in their place.
        /// </summary>
        public void Setup(SpinWindowView.ViewData data, bool eventActive, bool diamondWheelEnabled)
        {
            SetSpinButtonActive(data.status == GetAdSpinStatus.Status.AdsAvailable);
            SetWheelActive(data.status == GetAdSpinStatus.Status.AdsAvailable);
            SetTimerText(string.Empty);

            // A prize gets a label only when both the icon and label arrays reach its index; any
            // later prize is logged and left without text.
            for (int i = 0; i < data.prizes.Count; ++i)
            {
                if (i < wheel.prizeIcons.Length && i < wheel.prizeLabels.Length)
                {
                    wheel.prizeLabels[i].text = data.prizes[i].quantity.ToString();
                }
                else
                {
                    Log.ErrorFormat("DIAMOND SPIN : PRIZE LABEL MISSING FOR PRIZE = {0}",i);
                }
            }

            _prizes = data.prizes;

            wheel.SetupEventLabels(eventActive);

            // Scale zero marks the bubble as hidden, so the first devilText after Setup grows it
            // instead of punching it.
            speechbubble.localScale = Vector3.zero;
            speechbubbleArrow.gameObject.SetActive(false);

            devilLabel.text = string.Empty;

            jackpotProgressView.Setup(data.jackpotData);
        }

        /// <summary>
        /// The progress coroutine starts only while the jackpot bar is active both itself and in
        /// the hierarchy.
        /// </summary>
        public void RefreshJackpotBar(JackpotProgressView.JackpotViewData data)
        {
            if(jackpotProgressView.gameObject.activeSelf && jackpotProgressView.gameObject.activeInHierarchy)
                StartCoroutine(jackpotProgressView.DoAnimateProgress(data));

            // A won jackpot prize flies from animatingJackpotPrizes at the same index toward the
            // boost end position.
            if (data.jackpotPrize != null)
            {
                wheel.AnimateJackpotReward(animatingJackpotPrizes[data.jackPotPrizeIndex], prizeEndPositionBoost.transform.position, false, true, true);
            }
            
            // Only the icon at jackPotPrizeIndex stays visible and takes the quantity text. An
            // index outside the list hides every icon and leaves the label unchanged.
            for (int i = 0; i < jackpotPrizes.Count; i++)
            {
                if (i == data.jackPotPrizeIndex)
                {
                    jackpotPrizes[i].gameObject.SetActive(true);
                    jackpotRewardQuantityLabel.text = data.jackpotQuantity;
                }
                else
                {
                    jackpotPrizes[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// The button is disabled before the event fires, so further taps do nothing until
        /// SetSpinButtonActive(true) turns it back on.
        /// </summary>
        public void OnSpinButtonPressed()
        {
            spinButton.enabled = false;
            onSpinButtonPressed.Invoke();
        }

        /// <summary>
        /// The wheel is reset before it is shown. The timer wheel always takes the opposite state,
        /// and the headline lights run only while the wheel is visible.
        /// </summary>
        public void SetWheelActive(bool active)
        {
            if (active)
                wheel.Reset();

            wheel.gameObject.SetActive(active);
            timerWheel.SetActive(!active);
            headLineLightsAnim.enabled = active;
        }

        public void OnClose()
        {
            onClose.Invoke();
        }

        public void BeginSpinWheel(int prizeId)
        {
            _prizeId = prizeId;
            wheel.BeginSpinWheel(prizeId);
        }

        /// <summary>
        /// Cash goes to the cash position, and its amount label shows only for special prizes.
        /// Unlimited lives go to the lives position, and every other known type goes to the boost
        /// position. An unknown type falls back to the cash icon and position and is logged. The
        /// last argument is true for card packs and boosts.
        /// </summary>
        void OnSpinEnd()
        {
            Vector3 endPosition;
            var prize = _prizes[_prizeId];
            GameObject animatingPrize = null;
            
            switch (prize.type)
            {
                case RewardId.Cash:
                    animatingPrize = prizeCash;
                    endPosition = prizeEndPositionCash.transform.position;
                    prizeCashLabel.text = prize.quantity.ToString();
                    prizeCashLabel.enabled = prize.isSpecial;
                    break;
                case RewardId.UnlimitedLives:
                    animatingPrize = prizeLives;
                    endPosition = prizeEndPositionLives.transform.position;
                    break;
                case RewardId.Doomba:
                    animatingPrize = prizeDoomba;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.BoosterPack:
                    animatingPrize = prizeBoosterPack; 
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.Spheroboom:
                    animatingPrize = prizeSpheroboom;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.Superslurm:
                    animatingPrize = prizeSuperSloom;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.RegularPack:
                    animatingPrize = prizeCardPack;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.PremiumPack:
                    animatingPrize = prizeCardPackPremium;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.FreeCashSpin:
                    animatingPrize = prizeFreeSpin;
                    endPosition = prizeEndPositionBoost.transform.position;
                    break;
                default:
                    animatingPrize = prizeCash;
                    endPosition = prizeEndPositionCash.transform.position;
                    Log.ErrorFormat("DIAMOND SPIN : UNSUPPORTED REWARD FOUND {0}", prize.type);
                    break;
            }
            
            wheel.SetAnimatingPrize(animatingPrize, endPosition, prize.isSpecial, prize.type.IsCardPack() || prize.type.IsBoost());
            // Raised only after the wheel has been given the prize to animate.
            onSpinEnd.Invoke();
        }

        void OnApplyReward()
        {
            onApplyReward.Invoke();
        }

        public void OnSwitchWheel()
        {
            onSwitchWheel.Invoke();
        }

        /// <summary>
        /// StopAllCoroutines cancels a running AnimateHide, which would otherwise deactivate the
        /// view after it has been shown again.
        /// </summary>
        public void Show(bool animate)
        {
            gameObject.SetActive(true);

            if (animate)
            {
                StopAllCoroutines();
                StartCoroutine(AnimateShow());
            }
            else if(_animator != null)
                _animator.SetTrigger("InstantShow");
        }

        /// <summary>
        /// Coroutines can start only on an active object, so an inactive view is simply
        /// deactivated.
        /// </summary>
        public void Hide(bool animate)
        {
            if (gameObject != null)
            {
                if (animate && gameObject.activeInHierarchy && gameObject.activeSelf)
                {
                    StopAllCoroutines();
                    StartCoroutine(AnimateHide());
                }
                else
                    gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Waits for the length of the layer-0 state that the Animator reports right after the
        /// trigger is set. Without an Animator it returns at once and _isAnimating stays false.
        /// </summary>
        IEnumerator AnimateShow()
        {
            if (_animator != null)
            {
                _isAnimating = true;
                _animator.SetTrigger("Show");
                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
                yield return new WaitForSeconds(animationDuration);
                _isAnimating = false;
            }
        }

        /// <summary>
        /// The object is deactivated after the wait, and straight away when there is no Animator.
        /// </summary>
        IEnumerator AnimateHide()
        {
            if (_animator != null)
            {
                _isAnimating = true;
                _animator.SetTrigger("Hide");
                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
                yield return new WaitForSeconds(animationDuration);
                _isAnimating = false;
            }

            gameObject.SetActive(false);
        }

        public void SetTimerText(string text)
        {
            timerWheelLabel.text = text;
        }

        /// <summary>
        /// When the button is inactive it gets the locked material and its label is hidden; a null
        /// material puts the Image's default back.
        /// </summary>
        public void SetSpinButtonActive(bool active)
        {
            spinButton.enabled = active;
            spinButton.GetComponent<Image>().material = !active ? spinButtonLockedMaterial : null;
            spinButtonLabel.gameObject.SetActive(active);
        }
    }
}
