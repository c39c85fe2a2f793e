/*
 * Unity view for the notification bubble: it toggles the counter object on request and forwards
 * the map-open action to its mediator as an event.
 */
using System;
using Alsanor.Strange.Mediators;
using UnityEngine;
using Alsanor.Solvovio;

namespace Alsanor.Solvovio
{
    public class MetaMapNotificationBubbleView : MediatableView, IMetaMapNotificationBubbleView
    {
        /// <summary>
        /// The empty default delegate lets the event be raised even with no subscribers.
        /// </summary>
        public event Action onMetaMapOpen = delegate { };

        public GameObject requestCounter;

        public void SetNotification(bool active)
        {
            requestCounter.gameObject.SetActive(active);
        }

        public void OnMetaMapOpen()
        {
            onMetaMapOpen();
        }
    }
}
