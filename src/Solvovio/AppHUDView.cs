/*
 * Renders the HUD: currency text, lives count and refill timer. Boolean setters swap paired
 * GameObjects: active or inactive buttons, the normal or unlimited-lives icon, and the normal or
 * event timer. The button callbacks are plain Action properties that the mediator assigns, and the
 * Unity button handlers invoke them.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Solvovio
{
    public interface IAppHUDView : IWireableView
    {
        /// <summary>
        /// These are settable properties rather than events, so a mediator can replace the whole
        /// delegate.
        /// </summary>
        Action onAddCurrency {get; set;}
        Action onAddLives {get; set;}
        string currencyText {set;}
        string lives {set;}
        string timeToRefill {set;}
        bool visibility {set;}
        bool addLivesButtonEnabled {set;}
        bool addCurrencyButtonEnabled {set;}
        bool unlimitedLivesActive { set; }
        bool shorterLivesRefillDurationEventActive { set; }
    }

    public class AppHUDView : WireableView, IAppHUDView
    {
        public TextMeshProUGUI timeToNextLifeLabel;
        public TextMeshProUGUI timeToNextLifeEventLabel;
        public TextMeshProUGUI currencyLabel;
        public TextMeshProUGUI livesAmountLabel;
        public GameObject activeAddLiveButton;
        public GameObject inactiveAddLivesButton;
        public GameObject activeAddCurrencyButton;
        public GameObject inactiveAddCurrencyButton;
        public GameObject livesIcon;
        public GameObject unlimitedLivesIcon;
        public GameObject timerNormal;
        public GameObject timerEvent;

        public Action onAddCurrency { get; set; }
        public Action onAddLives { get; set; }

        public string currencyText
        {
            set => currencyLabel.text = value;
        }

        public string lives
        {
            set => livesAmountLabel.text = value;
        }

        public string timeToRefill
        {
            // Both timer labels get the same text, since shorterLivesRefillDurationEventActive
            // decides which timer object is shown.
            set
            {
                timeToNextLifeLabel.text = value;
                timeToNextLifeEventLabel.text = value;
            }
        }

        public bool visibility
        {
            set => gameObject.SetActive(value);
        }

        public bool addLivesButtonEnabled
        {
            // Both references are null-checked, so either may be left unassigned; when both exist,
            // exactly one is active.
            set
            {
                if(activeAddLiveButton != null)
                {
                    activeAddLiveButton.SetActive(value);
                }
                if (inactiveAddLivesButton != null)
                {
                    inactiveAddLivesButton.SetActive(!value);
                }
            }
        }

        public bool addCurrencyButtonEnabled
        {
            set
            {
                if (activeAddCurrencyButton != null)
                {
                    activeAddCurrencyButton.SetActive(value);
                }
                
                if (inactiveAddCurrencyButton != null)
                {
                    inactiveAddCurrencyButton.SetActive(!value);
                }
            }
        }

        public bool unlimitedLivesActive
        {
            set
            {
                if (livesIcon != null)
                {
                    livesIcon.SetActive(!value);
                }
                if (unlimitedLivesIcon != null)
                {
                    unlimitedLivesIcon.SetActive(value);
                }
            }
        }

        public bool shorterLivesRefillDurationEventActive
        {
            // Unlike the other toggles these are not null-checked, so both timer objects must be
            // assigned.
            set
            {
                timerNormal.SetActive(!value);
                timerEvent.SetActive(value);
            }
        }
        
        void Awake()
        {
            // Buttons start in their inactive look until a refresh enables them.
            addLivesButtonEnabled = false;
            addCurrencyButtonEnabled = false;
        }

        public void OnAddCurrency()
        {
            // Invoked without a null check; the mediator must have assigned a callback first.
            onAddCurrency();
        }
        
        public void OnAddLives()
        {
            onAddLives();
        }
    }
}
