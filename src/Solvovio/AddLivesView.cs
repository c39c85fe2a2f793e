/*
 * A passive screen for refilling lives. The interface exposes only write-only setters, visibility
 * toggles and events, so a controller pushes values in and reacts to user actions. The class
 * writes each value straight onto a TextMeshPro label or toggles a GameObject, and re-raises
 * button callbacks as events. Apart from the inspector-assigned references it keeps no state of
 * its own.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Solvovio
{
    /// <summary>
    /// Every data member is write-only, so nothing read back from the view can drive logic; the UI
    /// simply mirrors what was last pushed.
    /// </summary>
    public interface IAddLivesView : IWireableView
    {
        event Action onClose;
        event Action<int> onBuyLives;
        event Action onAskFriends;
        event Action onWatchVideo;

        string titleText { set; }
        string askFriendsText { set; }
        string nextLifeInText { set; }
        string nextLifeTimeText { set; }
        string refillLivesText { set; }
        string watchVideoText { set; }
        string livesFullText { set; }

        int refillLivesAmount { set; }
        int currentLivesAmount { set; }
        int refillPrice { set; }
        bool nextLifeVisibility { set; }

        void OnClose();
        void OnAskFriends();
        /// <summary>
        /// The option index is forwarded unchanged to onBuyLives subscribers.
        /// </summary>
        void OnBuyLives(int index);
        void OnWatchVideo();

        void SetWatchVideoContainerActive(bool active);
        void SetBuyLivesContainerActive(bool active);
        void SetWatchVideoButtonInteractable(bool interactable);
        void SetAskFriendsContainerActive(bool active);
    }


    /// <summary>
    /// The public fields are assigned in the Unity inspector; a missing reference throws the first
    /// time its setter or toggle runs.
    /// </summary>
    public class AddLivesView : WireableView, IAddLivesView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI nextLifeInTextLabel;
        public TextMeshProUGUI nextLifeTimeTextLabel;
        public TextMeshProUGUI refillLivesTextLabel;
        public TextMeshProUGUI askFriendsTextLabel;
        public TextMeshProUGUI watchVideoTextLabel;
        public TextMeshProUGUI livesFullTextLabel;
        /// <summary>
        /// This panel and livesFullTextLabel are shown alternately by nextLifeVisibility.
        /// </summary>
        public GameObject nextLifePanel;

        public TextMeshProUGUI currentLivesAmountTextLabel;
        public TextMeshProUGUI refillLivesAmountTextLabel;
        public TextMeshProUGUI refillLivesPriceTextLabel;
        public Button watchVideoButton;
        public GameObject watchVideoContainer;
        public GameObject buyLivesContainer;
        public GameObject requestLivesContainer;

        public TextMeshProUGUI ciDebugLog;
        
        public event Action onClose;
        public event Action<int> onBuyLives;
        public event Action onAskFriends;
        public event Action onWatchVideo;

        public string titleText
        {
            set => titleLabel.text = value;
        }

        public string askFriendsText
        {
            set => askFriendsTextLabel.text = value;
        }

        public string nextLifeInText
        {
            set => nextLifeInTextLabel.text = value;
        }

        public string nextLifeTimeText
        {
            set => nextLifeTimeTextLabel.text = value;
        }

        public string refillLivesText
        {
            set => refillLivesTextLabel.text = value;
        }

        public string watchVideoText
        {
            set => watchVideoTextLabel.text = value;
        }

        public string livesFullText
        {
            set => livesFullTextLabel.text = value;
        }

        public int refillLivesAmount
        {
            // A trailing "x" is appended, so 5 is shown as "5x".
            set => refillLivesAmountTextLabel.text = value + "x";
        }

        public int currentLivesAmount
        {
            set => currentLivesAmountTextLabel.text = value.ToString();
        }

        public int refillPrice
        {
            set => refillLivesPriceTextLabel.text = value.ToString();
        }

        public bool nextLifeVisibility
        {
            // Exactly one of the two is visible. True shows the next-life countdown panel and
            // hides the lives-full label, and false does the reverse.
            set
            {
                nextLifePanel.SetActive(value);
                livesFullTextLabel.gameObject.SetActive(!value);
            }
        }

        /// <summary>
        /// Meant as a Unity button callback. The event is invoked without a null check, so at least
        /// one subscriber must be attached first.
        /// </summary>
        public void OnClose()
        {
            onClose();
        }

        public void OnAskFriends()
        {
            onAskFriends();
        }
        public void OnBuyLives(int index)
        {
            onBuyLives(index);
        }
        public void OnWatchVideo()
        {
            onWatchVideo();
        }
        
        public void SetWatchVideoContainerActive(bool active)
        {
            watchVideoContainer.SetActive(active);
        }
        
        public void SetBuyLivesContainerActive(bool active)
        {
            buyLivesContainer.SetActive(active);
        }

        public void SetWatchVideoButtonInteractable(bool interactable)
        {
            // This only changes whether the button responds. The container stays visible, unlike
            // SetWatchVideoContainerActive.
            watchVideoButton.interactable = interactable;
        }

        public void SetAskFriendsContainerActive(bool active)
        {
            // The ask-friends toggle acts on requestLivesContainer.
            requestLivesContainer.SetActive(active);
        }
    }
}
