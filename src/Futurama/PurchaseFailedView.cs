/*
 * Unity view for the purchase-failed dialog. The mediator sets the title, info and retry-button
 * texts through write-only properties. The retry and close button callbacks raise onRetry and
 * onClose.
 */
using System;

using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;
using Strange.Extensions.Injector;

using TMPro;

namespace Alsanor.Futurama
{
    public class PurchaseFailedView : WireableView, IPurchaseFailedView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI infoLabel;
        public TextMeshProUGUI retryButtonLabel;

        /// <summary>
        /// The empty lambdas mean a press with no subscriber does nothing.
        /// </summary>
        Action _onRetry = () => {};
        Action _onClose = () => {};

        public event Action onRetry
        {
            add {_onRetry += value;}
            remove {_onRetry -= value;}
        }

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

        public string retryButtonText
        {
            set{ retryButtonLabel.text = value; }
        }

        /// <summary>
        /// Button target for retry; it forwards to every onRetry handler.
        /// </summary>
        public void OnRetry()
        {
            _onRetry();
        }

        public void OnClose()
        {
            _onClose();
        }
    }
}
