/*
 * Unity view for the "like us" prompt. The mediator sets the title, the caption and both button
 * labels through write-only properties. The button callbacks OnYes and OnNo raise the onYes and
 * onNo events.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;

using TMPro;
using System;

namespace Alsanor.Futurama
{
    public class LikeUsView : WireableView, ILikeUsView
    {
        public TextMeshProUGUI title;
        public TextMeshProUGUI caption;
        public TextMeshProUGUI yesLabel;
        public TextMeshProUGUI noLabel;

        /// <summary>
        /// The empty lambdas keep these delegates non-null, so a press with no subscriber is a
        /// no-op.
        /// </summary>
        Action _onYes = () => {};
        Action _onNo = () => {};

        public event Action onYes
        {
            add {_onYes += value;}
            remove {_onYes -= value;}
        }

        public event Action onNo
        {
            add {_onNo += value;}
            remove {_onNo -= value;}
        }

		public string titleText
        {
            set{ title.text = value; }
        }

		public string captionText
        {
            set{ caption.text = value; }
        }

		public string yesText
        {
            set{ yesLabel.text = value; }
        }

		public string noText
        {
            set{ noLabel.text = value; }
        }

        /// <summary>
        /// Button target for yes; it invokes every handler added through onYes.
        /// </summary>
        public void OnYes()
        {
            _onYes();
        }

        public void OnNo()
        {
            _onNo();
        }
    }
}
