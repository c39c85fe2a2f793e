/*
 * Speech bubble for a boost. Its button handlers are re-raised as events for a subscribing
 * mediator, and its setters fill the info and button labels. SetLayout picks the help icon for the
 * boost type and shows the accept button only when no selection is needed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Strange.Mediators;

namespace Alsanor.Futurama
 
{
	public class BoostBubbleView: MediatableView, IBoostBubbleView
	{
		public GameObject[] helpIcons;

		public GameObject speechBubbleContainer;

		public TextMeshProUGUI infoBubbleLabel;

		public TextMeshProUGUI buttonLabel;

		public Button acceptButton;

		public Button cancelButton;

		public float infoLabelOffset;

		public BubbleView bubbleView;


		/// <summary>
		/// Each event starts with an empty handler, so the relay methods below can invoke it with
		/// no subscriber attached.
		/// </summary>
		public event System.Action cancelBoost = () => {};

		public event System.Action acceptBoost = () => {};

		public event System.Action showBoostInfo = () => {};


		public string infoBubbleText {
			set {
				infoBubbleLabel.text = value;
			}
		}

		public string buttonLabelText {
			set {
				buttonLabel.text = value;
			}
		}

		public void CancelBoost()
		{
			cancelBoost();
		}

		public void AcceptBoost()
		{
			acceptBoost();
		}

		public void ShowBoostInfo()
		{
			showBoostInfo();
		}

		public void SetLayout(BoostType type, bool requiresSelections)
		{
			// The icon index is the enum's numeric value minus one: type 2 shows only
			// helpIcons[1], while 0 gives -1 and hides every icon.
			int iconIndex = ((int)type) - 1;

			for(int i = 0; i < helpIcons.Length; i++)
			{
				helpIcons[i].SetActive(i == iconIndex);
			}
				
			acceptButton.gameObject.SetActive(!requiresSelections);

			var speechBubblePos = infoBubbleLabel.transform.localPosition;
			// The label is raised by infoLabelOffset only when the accept button is visible;
			// otherwise it sits at y 0.
			speechBubblePos.y = !requiresSelections ? infoLabelOffset : 0f;
			infoBubbleLabel.transform.localPosition = speechBubblePos;
		}

		public void SetVisibility(bool visible) {
			bubbleView.SetVisibility(visible);
			speechBubbleContainer.SetActive(visible);
		}
	}
}
