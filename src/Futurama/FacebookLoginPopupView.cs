/*
 * Passive view for the Facebook login popup: write-only string properties copy text into six
 * TextMeshPro labels, and OnClose raises onClose for the mediator.
 */
using System;
using TMPro;
using UnityEngine;
using Alsanor.Futurama.Services.UI;

namespace Alsanor.Futurama
{
    public class FacebookLoginPopupView : WireableView, IFacebookLoginPopupView
    {
        [SerializeField]
		public TextMeshProUGUI titleLabel;

        [SerializeField]
		public TextMeshProUGUI descriptionLabel;

        [SerializeField]
		public TextMeshProUGUI infoLabel;

        [SerializeField]
		public TextMeshProUGUI currencyAmountLabel;

        [SerializeField]
		public TextMeshProUGUI currencyFreeLabel;

        [SerializeField]
		public TextMeshProUGUI shipFreeLabel;

		/// <summary>
		/// Starting with a no-op delegate keeps _onClose non-null. OnClose can invoke it with no
		/// subscribers, and removing handlers never removes the no-op.
		/// </summary>
		private Action _onClose = () => {};
		public event Action onClose
		{
			add { _onClose += value; }
			remove { _onClose -= value; }
		}

        public string titleText
        {
            set
            {
                 titleLabel.text = value;
            }
        }

        public string desciptionText
        {
            set
            {
                 descriptionLabel.text = value;
            }
        }

        public string infoText
        {
            set
            {
                 infoLabel.text = value;
            }
        }

        public string currencyAmountText
        {
            set
            {
                 currencyAmountLabel.text = value;
            }
        }

        public string currencyFreeText
        {
            set
            {
                 currencyFreeLabel.text = value;
            }
        }

        public string shipFreeText
        {
            set
            {
                 shipFreeLabel.text = value;
            }
        }

        public void OnClose()
        {
            // Works even when nothing is subscribed, because of the initial no-op delegate.
            _onClose();
        }
    }
}
