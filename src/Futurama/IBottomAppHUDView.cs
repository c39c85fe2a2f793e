/*
 * Defines the bottom HUD bar, whose buttons raise events for story book, twitcher, ad spin, offer,
 * event info, collections and ship selector. The mediator sets each button's visibility, the
 * twitcher counter, the ad spin state and text, and the offer and event timers.
 */
namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Strange.Mediators;
    using System;
	
    public interface IBottomAppHUDView : IWireableView, IMediatableView
    {
        event Action onStoryBookPressed;
        event Action onTwitcherButtonClick;
        event Action onAdSpinButtonClick;
        event Action onOffer;
        event Action onEventInfo;
        event Action onCollections;
        event Action onShipSelector;

        void SetTwitcherVisibility(bool enabled);
        void SetTwitcherCounter(int newValue);

        /// <summary>
        /// Takes the ad spin status together with a flag for whether an event is active.
        /// </summary>
        void SetAdSpinState(GetAdSpinStatus.Status state, bool eventActive);
        void SetAdSpinVisibility(bool b);
        void SetAdSpinText(string text);

        /// <summary>
        /// The offer type and the timer arrive as ready-made strings, so the view does no time
        /// formatting for them.
        /// </summary>
        void SetOffer(bool available, string offerType, string offerTimer);
        void SetEvent(bool available, string eventType, string eventTimer);

        void SetCollectionVisibility(bool visible, bool alertVisible);

        void SetShipSelectorVisiblility(bool visible);

        string        offerText { set; }
        string        eventText { set; }
    }
}
