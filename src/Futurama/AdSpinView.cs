/*
 * Drives the UI for an ad-funded prize wheel. It fills the wheel's labels from view data and turns
 * button presses and wheel callbacks into its own events. When a spin stops, it picks which prize
 * object to fly and where it should land. Setup stores the prize list, BeginSpinWheel records the
 * chosen index and starts the wheel, and the wheel's spin-end callback (subscribed in Awake) reads
 * both to find the won prize, so Setup must come before any spin. Jackpot refreshes animate the
 * progress bar and show only the jackpot prize matching the given index. Show and Hide fire
 * Animator triggers, and isAnimating stays true while a timed coroutine waits for the animation.
 */
using TMPro;
using System;
using System.Collections;
using static Alsanor.Solvovio.Settings.AdSpin;
using System.Collections.Generic;
using System.Collections.Immutable;
using Substance.Game;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace  Alsanor.Futurama
{
    public class AdSpinView : WireableView, ISpinView
    {
        #region Public Fields

        /// <summary>
        /// Wheel component that spins, animates prizes and calls back into this view through
        /// onSpinEnd and onApplyReward.
        /// </summary>
        public AdSpinWheel wheel;

        /// <summary>
        /// Shown in place of the wheel whenever the wheel is inactive; SetWheelActive always
        /// toggles the two oppositely.
        /// </summary>
        public GameObject      timerWheel;
        public TextMeshProUGUI timerWheelLabel;

        public TextMeshProUGUI devilLabel;
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI buttonLabel;

        public Button spinButton;
        public Button toggleWheelButton;
        public Material    spinButtonLockedMaterial;
        public TextMeshProUGUI   spinButtonLabel;

        /// <summary>
        /// World positions where prize animations end: cash prizes go to the cash target, unlimited
        /// lives to the lives target, and all other rewards to the boost target.
        /// </summary>
        public GameObject prizeEndPositionCash;
        public GameObject prizeEndPositionLives;
        public GameObject prizeEndPositionBoost;

        public JackpotProgressView jackpotProgressView;

        /// <summary>
        /// Prize objects handed to the wheel in OnSpinEnd, chosen by the won reward's type.
        /// </summary>
        public GameObject prizeDoomlivery;
        public GameObject prizeFishyMeal;
        public GameObject prizeSpheroboom;
        public GameObject prizeCash;
        public GameObject prizeLives;
        public GameObject prizeCardCommon;
        public GameObject prizeCardUncommon;
        public GameObject prizeCardRare;
        public GameObject prizeCardVeryRare;
        public GameObject prizeCardLegendary;
        public GameObject jackpotPrizeStartPostion;
        public TextMeshProUGUI prizeCashLabel;
        /// <summary>
        /// Every label in this array receives the same text from unlimitedLivesMinutesText.
        /// </summary>
        public TextMeshProUGUI[] unlimitedLivesMinutesLabels;

        public Animation headLineLightsAnim;

        public RectTransform speechbubble;
        public RectTransform speechbubbleArrow;

        /// <summary>
        /// Indexed by the jackpot prize index; RefreshJackpotBar keeps only the matching entry
        /// active.
        /// </summary>
        public List<GameObject> jackpotPrizes = new List<GameObject>();

        /// <summary>
        /// Indexed by the same jackpot prize index, so it needs an entry at that index whenever a
        /// jackpot prize is awarded.
        /// </summary>
        public List<GameObject> animatingJackpotPrizes = new List<GameObject>();
        #endregion

        #region Events

        /// <summary>
        /// These four events start with an empty delegate, so they can be raised even when nothing
        /// has subscribed.
        /// </summary>
        public event Action onSpinButtonPressed = delegate() { };
        public event Action onSpinEnd           = delegate() { };
        public event Action onApplyReward;
        public event Action onClose             = delegate() { };
        public event Action onSwitchWheel       = delegate() { };

        #endregion

        #region TrackedView Fields

        public string trackingType
        {
            get { return "Wheel"; }
        }

        #endregion

        /// <summary>
        /// Same list reference passed in Setup; OnSpinEnd indexes it with _prizeId.
        /// </summary>
        private List<Prize> _prizes;

        /// <summary>
        /// Index of the prize the current spin lands on, set in BeginSpinWheel and read when the
        /// spin ends.
        /// </summary>
        private int      _prizeId;
        private Animator _animator;
        /// <summary>
        /// True only while AnimateShow or AnimateHide is waiting out an Animator state.
        /// </summary>
        private bool     _isAnimating;

        public string devilText {
            set {
                speechbubbleArrow.gameObject.SetActive(true);
                // Setup leaves the bubble at zero scale, so the first message after Setup grows it
                // to full size over 0.2 seconds. Later messages get a short punch-scale instead.
                if (speechbubble.localScale == Vector3.zero)
                {
                    speechbubble.DOScale(new Vector3(1f,1f,0f),0.2f);
                }else
                {
                    speechbubble.DOPunchScale(new Vector3(-.5f, -.5f, 0f), 0.35f, 0,1f);
                }
                devilLabel.text = value;
            }
        }

        public string titleText {

            set {
                titleLabel.text = value;
            }

        }

        public string titleAdditionText
        {
            set {
                var ska = value;
                ska = null;
            }
        }

        public string buttonText {

            set {
                buttonLabel.text = value;
            }
        }

        public string unlimitedLivesMinutesText {

            set {
                foreach (TextMeshProUGUI label in unlimitedLivesMinutesLabels)
                {
                    label.text = value;
                }
            }
        }

        public int spinPrice {
            set {
                int test = value;
                test = 1;
            }
        }

        /// <summary>
        /// Plain aliases of the inspector fields; assigning them replaces the field.
        /// </summary>
        public Button switchWheelButton {
            get { return toggleWheelButton; }
            set { toggleWheelButton = value; }
        }

        public Button wheelSpinButton {
            get { return spinButton; }
            set { spinButton = value; }
        }

        public AdSpinWheel wheelObject
        {
            get { return wheel; }
        }

        #region IAnimation implementation

        public bool isAnimating {
            get { return _isAnimating; }
        }

        #endregion

        #region Unity

        private void Awake()
        {
            // The wheel reports spin end and reward application through these handlers, which
            // re-raise them as this view's events.
            wheel.onApplyReward += OnApplyReward;
            wheel.onSpinEnd += OnSpinEnd;
            _animator = GetComponent<Animator>();
        }

        private void OnDestroy()
        {
            // Unsubscribing stops the wheel from calling into this view after it is destroyed.
            wheel.onApplyReward -= OnApplyReward;
            wheel.onSpinEnd -= OnSpinEnd;
        }

        #endregion

        #region Public

        /// <summary>
        /// Status decides the mode: with AdsAvailable the spin button and wheel are enabled,
        /// otherwise the button is locked and the timer wheel shows. A label is written only when
        /// its index fits both prizeIcons and prizeLabels. For example, 8 prizes with 6 labels fill
        /// indices 0–5 and log errors for 6 and 7.
        /// </summary>
        public void Setup(SpinWindowView.ViewData data, bool eventActive, bool diamondWheelEnabled)
        {
            SetSpinButtonActive(data.status == GetAdSpinStatus.Status.AdsAvailable);
            SetWheelActive(data.status == GetAdSpinStatus.Status.AdsAvailable);

            SetTimerText(string.Empty);

            for (int i = 0; i < data.prizes.Count; ++i)
            {
                if (i < wheel.prizeIcons.Length && i < wheel.prizeLabels.Length)
                {
                    wheel.prizeLabels[i].text = data.prizes[i].quantity.ToString();
                }
                else
                {
                    Log.ErrorFormat ("AD SPIN : PRIZE LABEL MISSING FOR PRIZE = {0}", i);
                }
            }
            // Kept for OnSpinEnd, which looks up the won prize here by index.
            _prizes = data.prizes;

            wheel.SetupEventLabels (eventActive);
            // Resetting to zero scale makes the next devilText grow the bubble in rather than
            // punch it.
            speechbubble.localScale = Vector3.zero;

            speechbubbleArrow.gameObject.SetActive(false);
            devilLabel.text = string.Empty;
            // The switch-wheel button appears only when the other wheel is enabled.
            switchWheelButton.gameObject.SetActive(diamondWheelEnabled);

            jackpotProgressView.Setup(data.jackpotData);

        }

        /// <summary>
        /// Does nothing unless the jackpot view is active, because coroutines are started from it.
        /// When the data carries a jackpot prize, its animating copy flies to the lives target for
        /// UnlimitedLives and to the boost target otherwise.
        /// </summary>
        public void RefreshJackpotBar(JackpotProgressView.JackpotViewData data)
        {
            if (jackpotProgressView.gameObject.activeSelf && jackpotProgressView.gameObject.activeInHierarchy)
            {
                if (jackpotProgressView.gameObject.activeSelf && jackpotProgressView.gameObject.activeInHierarchy)
                {
                    StartCoroutine(jackpotProgressView.DoAnimateProgress(data));
                }

                if(data.jackpotPrize != null)
                {
                    Vector3 endPosition = prizeEndPositionBoost.transform.position;
                    if (data.jackpotPrize.type == RewardId.UnlimitedLives)
                    {
                        endPosition = prizeEndPositionLives.transform.position;
                    }
                    wheel.AnimateJackpotReward(animatingJackpotPrizes[data.jackPotPrizeIndex], endPosition, false, true, true);
                }

                // Shows only the entry whose index matches, and writes the jackpot quantity into
                // its first child label if one exists. An index matching no entry hides all of
                // them.
                for (var i = 0; i < jackpotPrizes.Count; i++)
                {
                    if (i == data.jackPotPrizeIndex)
                    {
                        jackpotPrizes[i].gameObject.SetActive(true);
                        TextMeshProUGUI label = jackpotPrizes[i].GetComponentInChildren<TextMeshProUGUI>();
                        if (label != null)
                        {
                            label.text = data.jackpotQuantity;
                        }
                    }
                    else
                    {
                        jackpotPrizes[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        public void OnSpinButtonPressed()
        {
            // Disabling the button first blocks repeated presses during a spin;
            // SetSpinButtonActive turns it back on.
            spinButton.enabled = false;
            onSpinButtonPressed();
        }

        public void SetWheelActive(bool active)
        {
            if (active)
            {
                // The wheel is reset only when it is being shown, so it starts each spin from its
                // initial state.
                wheel.Reset();
            }
            wheel.gameObject.SetActive(active);
            timerWheel.SetActive(!active);
            headLineLightsAnim.enabled = active;
        }

        public void OnClose()
        {
            onClose();
        }

        /// <summary>
        /// The index must be valid for the list given to Setup, because OnSpinEnd indexes that list
        /// with it.
        /// </summary>
        public void BeginSpinWheel(int prizeId)
        {
            _prizeId = prizeId;
            wheel.BeginSpinWheel(prizeId);
        }

        /// <summary>
        /// Maps the won prize's type to a prize object and an end position, then hands both to the
        /// wheel. The cash label is filled for every cash prize but shown only when the prize is
        /// special. Unknown types fall back to the cash object and position and log an error. The
        /// wheel's last argument is true for card and boost rewards.
        /// </summary>
        private void OnSpinEnd()
        {
            var prize = _prizes[_prizeId];
            GameObject prefab = null;
            Vector3 prizeEndPosition;
            switch (prize.type)
            {
                case RewardId.Cash:
                    prefab = prizeCash;
                    prizeEndPosition = prizeEndPositionCash.transform.position;
                    prizeCashLabel.text = prize.quantity.ToString();
                    prizeCashLabel.enabled = prize.isSpecial;
                    break;
                case RewardId.UnlimitedLives:
                    prefab = prizeLives;
                    prizeEndPosition = prizeEndPositionLives.transform.position;
                    break;
                case RewardId.Doomlivery:
                    prefab = prizeDoomlivery;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.FishyMeal:
                    prefab = prizeFishyMeal;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.Spheroboom:
                    prefab = prizeSpheroboom;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.CardCommon:
                    prefab = prizeCardCommon;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.CardUncommon:
                    prefab = prizeCardUncommon;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.CardRare:
                    prefab = prizeCardRare;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.CardVeryRare:
                    prefab = prizeCardVeryRare;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                case RewardId.CardLegendary:
                    prefab = prizeCardLegendary;
                    prizeEndPosition = prizeEndPositionBoost.transform.position;
                    break;
                default:
                    prefab = prizeCash;
                    prizeEndPosition = prizeEndPositionCash.transform.position;
                    Log.ErrorFormat ("AD SPIN : UNSUPPORTED REWARD FOUND {0}", prize.type);
                    break;
            }
            wheel.SetAnimatingPrize(prefab, prizeEndPosition, prize.isSpecial, (prize.type.IsCard() || prize.type.IsBoost()));

            // Raised only after the wheel has its animating prize, so listeners see a prepared
            // wheel.
            onSpinEnd();
        }

        private void OnApplyReward()
        {
            onApplyReward();
        }

        public void OnSwitchWheel()
        {
            onSwitchWheel();
        }

        /// <summary>
        /// StopAllCoroutines cancels a running AnimateHide so it cannot deactivate the view after
        /// it is shown. Without an Animator, showing only reactivates the object, animated or not.
        /// </summary>
        public void Show(bool animate)
        {
            gameObject.SetActive(true);
            if (animate)
            {
                StopAllCoroutines();
                StartCoroutine(AnimateShow());
            }else if (_animator != null)
            {
                _animator.SetTrigger("InstantShow");
            }
        }

        /// <summary>
        /// Coroutines cannot start on an inactive object, so an inactive view, or a call without
        /// animation, is simply deactivated.
        /// </summary>
        public void Hide(bool animate)
        {
            if (gameObject != null)
            {
                if (animate && gameObject != null && gameObject.activeInHierarchy && gameObject.activeSelf)
                {
                    StopAllCoroutines();
                    StartCoroutine(AnimateHide());
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        private IEnumerator AnimateShow()
        {
            if(_animator != null)
            {
                _isAnimating = true;
                _animator.SetTrigger("Show");
                // Waits for the length of layer 0's current state as read right after the trigger,
                // then clears the animating flag.
                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
            	yield return new WaitForSeconds(animationDuration);
            	_isAnimating = false;
            }
        }

        private IEnumerator AnimateHide()
        {
            if(_animator != null)
            {
                _isAnimating = true;
                _animator.SetTrigger("Hide");
                var animationDuration = _animator.GetCurrentAnimatorStateInfo(0).length;
                yield return new WaitForSeconds(animationDuration);
                _isAnimating = false;
            }
            // Deactivation happens after the wait, or immediately when there is no Animator.
            gameObject.SetActive(false);
        }

        public void SetTimerText(string text)
        {
            timerWheelLabel.text = text;
        }

        /// <summary>
        /// A locked button gets the locked material and its label is hidden; assigning null to an
        /// Image material makes Unity use the default UI material.
        /// </summary>
        public void SetSpinButtonActive(bool active)
        {
            spinButton.enabled = active;
            spinButton.GetComponent<Image>().material = active ? null : spinButtonLockedMaterial;
            spinButtonLabel.gameObject.SetActive(active);
        }
        #endregion
    }
}
