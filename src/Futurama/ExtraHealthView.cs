/*
 * Unity view for the extra-health screen. Its setters write into TextMeshPro labels and the health
 * bar image. The buy and continue buttons call OnBuyHealth and OnContinue, which raise events for
 * the mediator.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class ExtraHealthView : WireableView, IExtraHealthView
	{
		public Image healthBar;
		
		public TextMeshProUGUI extraHealthTitleLabel;
		public TextMeshProUGUI extraHealthMessageLabel;
		public TextMeshProUGUI extraHealthButtonLabel;
		public TextMeshProUGUI extraHealthButtonPriceLabel;
		public TextMeshProUGUI continueButtonLabel;

		public event Action onBuyHealth = delegate { };
		public event Action onContinue = delegate { };
		
		/// <summary>
		/// Sets the image's fill fraction; the mediator passes the package's moves divided by 100.
		/// </summary>
		public float health { set { healthBar.fillAmount = value; } }
		public string extraHealthTitleText { set { extraHealthTitleLabel.text = value; } }
		public string extraHealthMessageText { set { extraHealthMessageLabel.text = value; } }
		public string extraHealthButtonText { set { extraHealthButtonLabel.text = value; } }
		public string extraHealthButtonPriceText { set { extraHealthButtonPriceLabel.text = value; } }
		public string continueButtonText { set { continueButtonLabel.text = value; } }

		public void OnBuyHealth()
		{
			onBuyHealth();
		}

		public void OnContinue()
		{
			onContinue();
		}
	}
}
