/*
 * Unity view for the feedback screen. Three TextMeshPro labels receive texts that the mediator
 * pushes through write-only properties. The button callbacks OnContinue and OnQuit forward to
 * events that the mediator subscribes to.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;

using TMPro;
using System;

namespace Alsanor.Futurama
{
	public class FeedbackView : WireableView, IFeedbackView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI continueLabel;

        /// <summary>
        /// Each delegate starts as an empty lambda, so a button press before any subscriber is
        /// attached does nothing instead of invoking null.
        /// </summary>
        Action _onContinue = () => {};
        Action _onQuit = () => {};

        public event Action onContinue
        {
            add {_onContinue += value;}
            remove {_onContinue -= value;}
        }

        public event Action onQuit
        {
            add {_onQuit += value;}
            remove {_onQuit -= value;}
        }

        public string titleText
        {
            set{ title.text = value; }
        }

        public string captionText
        {
            set{ caption.text = value; }
        }

        public string continueText
        {
            set{ continueLabel.text = value; }
        }

        /// <summary>
        /// Button target for continue; it runs every handler added through onContinue, including
        /// the empty default.
        /// </summary>
        public void OnContinue()
        {
            _onContinue();
        }

        public void OnQuit()
        {
            _onQuit();
        }
    }
}
