/*
 * Drives the look of one pregame boost button. Refresh takes a Data snapshot, shows the state
 * object that matches it, and stores the count, the unlimited flag and the end time. UpdateCounter
 * then decides which counter decorations to show. In unlimited mode a countdown timer replaces the
 * numeric counter. Otherwise the count, the buy prompt and the two glows are switched by the
 * count, the free flag and the state. Presses are only forwarded through onButtonPressed with the
 * button's boost type and world position.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    public class PregameBoostButton : MonoBehaviour
    {


        public GameObject lockedButtonState;
        public GameObject activatedButtonState;
        public GameObject unlockedButtonState;
        public GameObject deactivatedButtonState;

        public GameObject freeContainer;
        public TextMeshProUGUI freeLabel;
        public TextMeshProUGUI counterText;

        public GameObject counterBuy;
        public GameObject counterUnlimited;
        public Image counterUnlimitedBackground;
        public GameObject counter;
        public Image counterBackground;
        public GameObject counterGlow;

        public GameObject rectangularGlow;

        public Material deactivateMaterial;
        public Material defaultMaterial;

        /// <summary>
        /// Starts with an empty delegate so OnButtonPressed can invoke it without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event Action<BoostType, Vector2> onButtonPressed = delegate { };

        public GameObject timerObject;
        public TimerCountDownView unlimitedCountdownTimer;
        /// <summary>
        /// Write-only; it sets the label text directly, whether or not Refresh has freeContainer
        /// shown.
        /// </summary>
        public string freeText
        {
            set { freeLabel.text = value; }
        }

        public BoostType boostType;
	
        /// <summary>
        /// These are copied from the last Data given to Refresh and are read by UpdateCounter.
        /// </summary>
        private int _count;
        private int _unlimitedEnd;
        private bool _isUnlimited;
        private ButtonState _buttonState;

        public enum ButtonState
        {
            Unlocked,
            Activated,
            Locked,
            Deactivated
        }

        public class Data
        {
            public ButtonState state;
            public int amount;
            public bool isFree;
            public bool isUnlimited;
            public int unlimitedEndTime;
        }
        public void OnButtonPressed()
        {
            onButtonPressed(boostType, transform.position);
        }

        /// <summary>
        /// Call this on every state change. Each of the four state objects is active only when it
        /// matches data.state, so just one is visible. The free flag is passed on to UpdateCounter
        /// rather than stored.
        /// </summary>
        public void Refresh(Data data)
        {
            _buttonState = data.state;
            unlockedButtonState.SetActive(_buttonState == ButtonState.Unlocked);
            activatedButtonState.SetActive(_buttonState == ButtonState.Activated);
            lockedButtonState.SetActive(_buttonState == ButtonState.Locked);
            deactivatedButtonState.SetActive(_buttonState == ButtonState.Deactivated);
            freeContainer.SetActive(data.isFree);
            _count = data.amount;
            _unlimitedEnd = data.unlimitedEndTime;
            _isUnlimited = data.isUnlimited;
            UpdateCounter(data.isFree);
        }

        private void UpdateCounter(bool isFree)
        {
            if (_isUnlimited)
            {
                counterUnlimited.SetActive(true);
                counter.SetActive(false);
                counterBuy.SetActive(false);
                timerObject.gameObject.SetActive(true);
                // Hands the timer the stored end time and FormatTimerOutput to render the
                // remaining span.
                unlimitedCountdownTimer.Setup(_unlimitedEnd, null, FormatTimerOutput);
                rectangularGlow.SetActive(false);
                // The unlimited badge is greyed only in the Deactivated state.
                counterUnlimitedBackground.material =_buttonState == ButtonState.Deactivated ? deactivateMaterial :  defaultMaterial;
            }
            else
            {
                timerObject.gameObject.SetActive(false);
                counterUnlimited.SetActive(false);
                counterText.text = _count.ToString();
                // The number badge needs a positive count, a non-free button and any state except
                // Locked. For example, count 3, not free, Deactivated still shows "3", drawn with
                // the deactivate material.
                counter.SetActive(_count > 0 && !isFree && _buttonState != ButtonState.Locked);
                counterBackground.material = _buttonState == ButtonState.Deactivated ? deactivateMaterial : defaultMaterial;
                // The buy prompt appears only at zero count on an Unlocked button. A Locked or
                // Activated button at zero shows neither the number nor the buy prompt.
                counterBuy.SetActive(_count == 0 && (_buttonState == ButtonState.Unlocked));
                counterGlow.SetActive(_count > 0 && (_buttonState == ButtonState.Activated) && !isFree);
                // An Activated button glows one of two ways: counterGlow for a paid boost with
                // stock, rectangularGlow for a free one.
                rectangularGlow.SetActive(_buttonState == ButtonState.Activated && isFree);
            }
        }


        /// <summary>
        /// Hours appear only when at least one whole hour remains, and then as total hours, not
        /// wrapped at 24. So 1h05m09s gives "1:05:09", 25h gives "25:00:00" and 4m07s gives
        /// "04:07".
        /// </summary>
        private string FormatTimerOutput(System.TimeSpan span)
        {
            return string.Format("{0}{1}:{2}", Math.Floor(span.TotalHours) > 0 ? Math.Floor(span.TotalHours) + ":" : string.Empty, span.Minutes.ToString("00"), span.Seconds.ToString("00"));
        }
    }
}
