/*
 * Unity view for the rate-us prompt. The mediator sets the title, the caption and three button
 * labels through write-only properties. The rate, decline and remind-me-later button callbacks
 * raise the matching events.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;

using TMPro;
using System;

namespace Alsanor.Futurama
{
    public class RateUsView : WireableView, IRateUsView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI rateUs;
        public TextMeshProUGUI decline;
        public TextMeshProUGUI remindMeLater;

        /// <summary>
        /// All three delegates start as empty lambdas, so a press before anything subscribes does
        /// nothing.
        /// </summary>
        Action _onRateUs = () => {};
        Action _onDecline = () => {};
        Action _onRemindMeLater = () => {};

        public event Action onRateUs
        {
            add {_onRateUs += value;}
            remove {_onRateUs -= value;}
        }

        public event Action onDecline
        {
            add {_onDecline += value;}
            remove {_onDecline -= value;}
        }

        public event Action onRemindMeLater
        {
            add {_onRemindMeLater += value;}
            remove {_onRemindMeLater -= value;}
        }

		public string titleText
        {
            set{ title.text = value; }
        }

		public string captionText
        {
            set{ caption.text = value; }
        }

		public string rateUsText
        {
            set{ rateUs.text = value; }
        }

		public string declineText
        {
            set{ decline.text = value; }
        }

		public string remindMeLaterText
        {
			set{ remindMeLater.text = value; }
        }

        /// <summary>
        /// This and the next two methods are button targets, each invoking every handler on its
        /// matching event.
        /// </summary>
        public void OnRateUs()
        {
            _onRateUs();
        }

        public void OnDecline()
        {
            _onDecline();
        }

        public void OnRemindMeLater()
        {
            _onRemindMeLater();
        }
    }
}
