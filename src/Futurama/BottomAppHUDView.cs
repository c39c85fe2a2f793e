/*
 * Holds the bottom bar's scene references and applies the state it is handed: each setter turns
 * GameObjects on or off or writes label text, and none of them decides anything itself. The On
 * methods are the opposite direction and raise the matching event when they are called. The
 * setters share no state with each other, so they can be called in any order. The only exception
 * is that offer and event details are written only while those buttons are shown.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
    /// <summary>
    /// The map's bottom bar. Each button shows or hides as the mediator says, and its click is
    /// forwarded as the button's event.
    /// </summary>
    public class BottomAppHUDView : WireableView, IBottomAppHUDView
    {
        /// <summary>
        /// These are references assigned in the scene. No setter below checks them for null, so
        /// each one expects its references to be set.
        /// </summary>
        public GameObject twitcherButton;
        public GameObject twitcherCounter;
        public TextMeshProUGUI twitcherCounterLabel;

        /// <summary>
        /// These three objects are alternative looks for the ad spin button. Each is compared
        /// against a different status, so SetAdSpinState leaves at most one of them active.
        /// </summary>
        public GameObject adSpinButton;
        public GameObject adSpinAvailable;
        public GameObject adSpinTimer;
        public GameObject adSpinUnavailable;
        /// <summary>
        /// Only this label's GameObject is toggled here; its content is not touched.
        /// </summary>
        public AdSpinEventLabelView adSpinEventLabel;
        public TextMeshProUGUI adSpinLabel;

        public GameObject offerButton;
        public Image offerIcon;
        /// <summary>
        /// Sprites are looked up in this library by the offer type string that SetOffer receives.
        /// </summary>
        public SpriteLibrary offerIconLibrary;
        public TextMeshProUGUI offerLabel;
        public TextMeshProUGUI offerTimerLabel;

        public GameObject eventButton;
        public Image eventIcon;
        public SpriteLibrary eventIconLibrary;
        public TextMeshProUGUI eventLabel;
        public TextMeshProUGUI eventTimerLabel;

        public GameObject collectionsButton;
        public GameObject collectionsAlert;

        public GameObject shipSelectorButton;

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscriber does nothing
        /// instead of throwing.
        /// </summary>
        public event Action onStoryBookPressed = delegate { };
        public event Action onTwitcherButtonClick = delegate { };
        public event Action onAdSpinButtonClick = delegate { };
        public event Action onOffer = delegate { };
        public event Action onEventInfo = delegate { };
        public event Action onCollections = delegate { };
        public event Action onShipSelector = delegate { };

        /// <summary>
        /// These are write-only and just pass the text to their labels.
        /// </summary>
        public string offerText { set { offerLabel.text = value; } }
        public string eventText { set { eventLabel.text = value; } }

        public void SetTwitcherVisibility(bool enabled)
        {
            twitcherButton.SetActive(enabled);
        }

        /// <summary>
        /// The label is always updated, but the badge is hidden at zero.
        /// </summary>
        public void SetTwitcherCounter(int newValue)
        {
            twitcherCounterLabel.text = newValue.ToString();
            // For example, -3 still writes "-3" to the label but hides the badge, because only
            // values above zero show it.
            twitcherCounter.SetActive(newValue > 0);
        }

        /// <summary>
        /// One look per status; the event label shows while the double reward event runs.
        /// </summary>
        public void SetAdSpinState(GetAdSpinStatus.Status state, bool eventActive)
        {
            // For example, the Timer status activates only adSpinTimer and hides the other two.
            adSpinAvailable.SetActive(state == GetAdSpinStatus.Status.AdsAvailable);
            adSpinTimer.SetActive(state == GetAdSpinStatus.Status.Timer);
            adSpinUnavailable.SetActive(state == GetAdSpinStatus.Status.AdsUnavailable);
            // The event label follows eventActive alone, so it can show together with any of the
            // three status looks.
            adSpinEventLabel.gameObject.SetActive(eventActive);
        }

        /// <summary>
        /// This hides or shows the whole button, whatever status look is active inside it.
        /// </summary>
        public void SetAdSpinVisibility(bool b)
        {
            adSpinButton.SetActive(b);
        }

        public void SetAdSpinText(string text)
        {
            adSpinLabel.text = text;
        }

        /// <summary>
        /// The icon is the library's sprite named after the offer type.
        /// </summary>
        public void SetOffer(bool available, string offerType, string offerTimer)
        {
            offerButton.SetActive(available);
            // When the offer is unavailable, the icon and timer keep their old values and are only
            // hidden with the button. The next call with available set to true refreshes them.
            if (available)
            {
                offerIcon.sprite = offerIconLibrary.GetSpriteByName(offerType);
                offerTimerLabel.text = offerTimer;
            }
        }

        /// <summary>
        /// The icon is the library's sprite named after the event type.
        /// </summary>
        public void SetEvent(bool available, string eventType, string eventTimer)
        {
            // This works like SetOffer, but uses the event button and its own sprite library.
            eventButton.SetActive(available);
            if (available)
            {
                eventIcon.sprite = eventIconLibrary.GetSpriteByName(eventType);
                eventTimerLabel.text = eventTimer;
            }
        }

        public void SetCollectionVisibility(bool visible, bool alertVisible)
        {
            collectionsButton.SetActive(visible);
            // alertVisible is applied as given, even when visible is false.
            collectionsAlert.SetActive(alertVisible);
        }

        public void SetShipSelectorVisiblility(bool visible)
        {
            shipSelectorButton.SetActive(visible);
        }

        /// <summary>
        /// Each of these methods only raises its event; the listener decides what the click does.
        /// </summary>
        public void OnStoryBook()
        {
            onStoryBookPressed();
        }

        public void OnTwitcher()
        {
            onTwitcherButtonClick();
        }

        public void OnAdSpin()
        {
            onAdSpinButtonClick();
        }

        public void OnOffer()
        {
            onOffer();
        }

        public void OnEventInfo()
        {
            onEventInfo();
        }

        public void OnCollections()
        {
            onCollections();
        }

        public void OnShipSelector()
        {
            onShipSelector();
        }
    }
}
