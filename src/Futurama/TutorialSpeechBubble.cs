/*
 * Drives a tutorial speech bubble. It uses animator triggers, or toggles the label and tap
 * indicator directly when hasAnimation is false. Show chooses its trigger from the animator's
 * current state. ShowText and HideText copy the stored text into the label or clear it.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
	public class TutorialSpeechBubble : TutorialSpeechBubbleBase
	{
		public TMPro.TextMeshProUGUI bubbleLabel;
		public Animator animator;
		public GameObject tapIndicator;
		public bool hasAnimation = true;

		void Start()
		{
			bubbleLabel.text = string.Empty;
			showIndicator = false;
		}

		public override void Show()
		{
			tapIndicator.SetActive(showIndicator);
			if (!hasAnimation)
			{
				bubbleLabel.gameObject.SetActive(true);
				ShowText();
				return;
			}
			AnimatorStateInfo currentState = animator.GetCurrentAnimatorStateInfo(0);
			// From HIDDEN it plays "in", and from IN it plays "outin" to swap the text. In any
			// other state no trigger is set.
			if (currentState.IsName("HIDDEN"))
			{
				bubbleLabel.text = string.Empty;
				SetAnimatorTrigger("in");
			}
			else if(animator.GetCurrentAnimatorStateInfo(0).IsName("IN"))
			{
				bubbleLabel.text = string.Empty;
				SetAnimatorTrigger("outin");
			}
		}

		public override void Hide()
		{
			currentText = string.Empty;
			if (hasAnimation)
			{
				SetAnimatorTrigger("hide");
			}
			else
			{
				bubbleLabel.gameObject.SetActive(false);
				tapIndicator.SetActive(false);
			}
		}

		public void JustOut()
		{
			SetAnimatorTrigger("out");
		}

		public void ShowText()
		{
			bubbleLabel.text = currentText;
		}

		public void HideText()
		{
			bubbleLabel.text = string.Empty;
		}

		private void SetAnimatorTrigger(string trigger)
		{
			// Clears all four triggers first, so a stale one cannot fire after the requested one.
			animator.ResetTrigger("in");
			animator.ResetTrigger("out");
			animator.ResetTrigger("outin");
			animator.ResetTrigger("hide");
			animator.SetTrigger(trigger);
		}
	}
}
