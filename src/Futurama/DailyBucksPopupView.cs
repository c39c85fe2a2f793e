/*
 * The view for the daily bucks offer popup. Its setters write into TextMeshPro labels, and its two
 * button actions raise onClose or onBuy. The events start with empty delegates, so raising them
 * with no subscriber does not throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Alsanor.Futurama
{
	public class DailyBucksPopupView : WireableView, IDailyBucksPopupView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI description1Label;
		public TextMeshProUGUI description2Label;
		public TextMeshProUGUI description3Label;
		public TextMeshProUGUI badgeLabel;
		public TextMeshProUGUI priceLabel;

		public event Action onClose = () => {};
		public event Action onBuy = () => {};

		// -- Properties
		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string description1Text
		{
			set { description1Label.text = value; }
		}

		public string description2Text
		{
			set { description2Label.text = value; }
		}

		public string description3Text
		{
			set { description3Label.text = value; }
		}

		public string badgeText
		{
			set { badgeLabel.text = value; }
		}

		public string priceText
		{
			set { priceLabel.text = value; }
		}

		// -- UI ACION
		public void OnClose()
		{
			onClose ();
		}

		public void OnBuy()
		{
			onBuy ();
		}
	}
}
