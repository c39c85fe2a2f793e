/*
 * Unity view for the reward popup. The mediator sets the title, description, currency amount and
 * button texts through write-only properties. The button callback OnClose raises onClose.
 */
using Alsanor.Futurama;

using Strange.Extensions.Mediation.Impl;

using TMPro;
using System;

namespace Alsanor.Futurama
{
    public class RewardPopupView : WireableView, IRewardPopupView
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI descriptionLabel;
        public TextMeshProUGUI currencyAmountLabel;
        public TextMeshProUGUI buttonLabel;

        /// <summary>
        /// Starts as an empty lambda, so a press with no subscriber is a no-op.
        /// </summary>
        Action _onClose = () => {};

        public event Action onClose
        {
            add { _onClose += value; }
            remove { _onClose -= value; }
        }

        public string titleText
        {
            set { titleLabel.text = value; }
        }

        public string desciptionText
        {
            set { descriptionLabel.text = value; }
        }

        public string currencyAmountText
        {
            set { currencyAmountLabel.text = value; }
        }

        public string buttonText
        {
            set { buttonLabel.text = value; }
        }

        public void OnClose()
        {
            _onClose();
        }
    }
}
