/*
 * Banner view for a won level. Show plays the "IN" trigger and arms hiding. Hide plays "OUT" once
 * per Show and passes onContinue as the completion callback. Clicks go to onClick, which needs a
 * subscriber.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Futurama
{
    public class WonBannerView : BannerView, IPointerClickHandler, IWonBannerView
    {
        public TextMeshProUGUI titleLabel;
        bool _canHide = false;

        public event Action onClick;
        public event Action onContinue;

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public void Show()
        {
            TriggerAnimation("IN");
            _canHide = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick();
        }

        public void Hide()
        {
            if (!_canHide) return;
            // Takes the handlers present at hide time as the callback for the end of the out
            // animation.
            Action callback = onContinue;
            TriggerAnimation("OUT", 0f, callback);
            // Disarms hiding so a second Hide before the next Show does nothing.
            _canHide = false;
        }
    }
}
