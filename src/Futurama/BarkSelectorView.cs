/*
 * Writes a bark key into a text label and raises the OnNext and OnPrevious button calls as events
 * for the mediator.
 */
using System;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class BarkSelectorView : WireableView, IBarkSelectorView
	{
		public TMPro.TextMeshProUGUI keyLabel;

		/// <summary>
		/// Empty delegate defaults let the events be raised with no subscribers.
		/// </summary>
		public event Action onNext = delegate { };
		public event Action onPrevious = delegate { };

		public void Refresh(string key)
		{
			keyLabel.text = key;
		}

		public void OnNext()
		{
			onNext();
		}

		public void OnPrevious()
		{
			onPrevious();
		}
	}
}
