/*
 * Unity view for the purchase-successful dialog. Three labels receive texts from the mediator, and
 * the close button callback raises onClose.
 */
using System;

using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseSuccessfulView : WireableView, IPurchaseSuccessfulView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI continueButtonLabel;

        /// <summary>
        /// Unlike most views here, this delegate has no empty default; it starts null and receives
        /// its handler when the mediator subscribes in WireUp.
        /// </summary>
        Action _onClose;

        public event Action onClose
        {
            add {_onClose += value;}
            remove {_onClose -= value;}
        }

        public string titleText
        {
            set{ titleLabel.text = value; }
        }

        public string infoText
        {
            set{ infoLabel.text = value; }
        }

        public string continueButtonText
        {
            set{ continueButtonLabel.text = value; }
        }

        public void OnClose()
        {
            _onClose();
        }
    }
}
