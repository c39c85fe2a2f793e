/*
 * Exposes the climber continue popup's labels as write-only text properties and turns its two
 * button calls into onBuyContinue and onContinue events.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class ClimberContinueView : WireableView, IClimberContinueView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI callToActionLabel;
		public TextMeshProUGUI buttonBuyContinueLabel;
		public TextMeshProUGUI buttonBuyContinuePriceLabel;
		public TextMeshProUGUI buttonContinueLabel;

		/// <summary>
		/// The empty delegates let the events be raised without a subscriber.
		/// </summary>
		public event Action onBuyContinue = delegate { };
		public event Action onContinue = delegate { };

		public string titleText { set { titleLabel.text = value; } }
		public string callToActionText { set { callToActionLabel.text = value; } }
		public string buttonBuyContinueText { set { buttonBuyContinueLabel.text = value; } }
		public string buttonBuyContinuePriceText { set { buttonBuyContinuePriceLabel.text = value; } }
		public string buttonContinueText { set { buttonContinueLabel.text = value; } }

		/// <summary>
		/// This only raises the event; the listener decides what the purchase does.
		/// </summary>
		public void OnBuyContinue()
		{
			onBuyContinue();
		}

		public void OnContinue()
		{
			onContinue();
		}
	}
}
