/*
 * Unity view for the event info screen. Its setters write text into TextMeshPro labels, and its
 * OnClose method raises onClose for the mediator. Setup decides which event panel under the
 * container is visible.
 */
using System;
using TMPro;
using UnityEngine;

namespace Alsanor.Futurama
{
	public class EventInfoView : WireableView, IEventInfoView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI buttonLabel;
		public TextMeshProUGUI descriptionLabel;
		public TextMeshProUGUI countdownCaption;
		public TextMeshProUGUI daysValue;
		public TextMeshProUGUI daysLabel;
		public TextMeshProUGUI hoursValue;
		public TextMeshProUGUI hoursLabel;
		public TextMeshProUGUI minutesValue;
		public TextMeshProUGUI minutesLabel;
		public TextMeshProUGUI secondsValue;
		public TextMeshProUGUI secondsLabel;
		public TextMeshProUGUI movesLabel;
		public GameObject eventInfoPanelContainer;

		/// <summary>
		/// The empty default delegate lets OnClose invoke the event safely with no subscribers.
		/// </summary>
		public event Action onClose = delegate { };

		public string titleText { set { titleLabel.text = value; } }
		public string buttonText { set { buttonLabel.text = value; } }
		public string descriptionText { set { descriptionLabel.text = value; } }
		public string countdownCaptionText { set { countdownCaption.text = value; } }
		public string daysValueText { set { daysValue.text = value; } }
		public string daysLabelText { set { daysLabel.text = value; } }
		public string hoursValueText { set { hoursValue.text = value; } }
		public string hoursLabelText { set { hoursLabel.text = value; } }
		public string minutesValueText { set { minutesValue.text = value; } }
		public string minutesLabelText { set { minutesLabel.text = value; } }
		public string secondsValueText { set { secondsValue.text = value; } }
		public string secondsLabelText { set { secondsLabel.text = value; } }
		public string movesLabelText { set { movesLabel.text = value; } }

		public void Setup(EventTypeId eventType)
		{
			// Passing true includes inactive children, so a panel hidden by an earlier Setup is
			// found and can be shown again. Each panel is active only if its type equals
			// eventType; if none match, all of them end up hidden.
			foreach (EventInfoPanelView eventInfoPanel in eventInfoPanelContainer.GetComponentsInChildren<EventInfoPanelView>(true))
			{
				eventInfoPanel.gameObject.SetActive(eventInfoPanel.eventType == eventType);
			}
		}

		public void OnClose()
		{
			onClose();
		}
	}
}
