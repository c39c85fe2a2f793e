/*
 * Implements the tutorial UI view. It has a table of speech bubbles keyed by speaker, a touch
 * catcher that raises onTouchToContinue, and a first-session end message. Show hides every bubble
 * whose speaker differs, places the instructor bubble in canvas space with an
 * orientation-dependent offset, and shows the chosen bubble only when its text has changed. Hide
 * clears the stored view data and all bubbles.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class TutorialUIView : WireableView, ITutorialUIView
	{
		[Serializable]
		public class SpeechBubbleSetup
		{
			public TutorialStep.Speaker speaker;
			public TutorialSpeechBubbleBase bubble;
		}

		public SpeechBubbleSetup[] bubbleSetups;
		public GameObject touchCatcher;
		public FirstSessionText firstSessionEndMessage;

		/// <summary>
		/// Canvas-space offsets added above the converted instructor position; the landscape one is
		/// larger.
		/// </summary>
		private static readonly Vector3 portraitInstructorBubbleOffset = new Vector3(0, 328);
		private static readonly Vector3 landscapeInstructorBubbleOffset = new Vector3(0, 450);

		// ITutorialUIView implementation
		public float delay { get; set; }
		public TutorialViewData currentViewData { get; set; }
		public event Action onTouchToContinue = delegate { };

		// public functions
		public void OnTouchContinue()
		{
            onTouchToContinue();
		}

		// ITutorial implementation
		public void Show(TutorialStep.Speaker speaker, string text, bool touchToContinue, bool setInstructorPositon, Vector3 instructorPosition, ScreenOrientation orientation)
		{
			touchCatcher.SetActive(touchToContinue);

			// An empty text hides every bubble, including the speaker's own.
			if (String.Empty.Equals(text))
			{
				foreach (var setup in bubbleSetups)
				{
					setup.bubble.Hide();
				}
			}
			else
			{
				TutorialSpeechBubbleBase currentSpeechBubble = null;

				// hide the rest
				foreach (var setup in bubbleSetups)
				{
					// If several setups share the speaker, the last matching one is used.
					if (setup.speaker == speaker)
					{
						currentSpeechBubble = setup.bubble;
					}
					else
					{
						setup.bubble.Hide();
					}
				}

				if (speaker == TutorialStep.Speaker.Instructor && setInstructorPositon)
				{
					var uiInstructorPosition = ConvertToUISpace(instructorPosition);

					// Both landscape orientations use the landscape offset; every other
					// orientation uses the portrait one.
					if (orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight)
					{
						uiInstructorPosition += landscapeInstructorBubbleOffset;
					}
					else
					{
						uiInstructorPosition += portraitInstructorBubbleOffset;
					}

					currentSpeechBubble.position = uiInstructorPosition;
				}

				// Unchanged text leaves the bubble alone, so orientation redraws do not replay its
				// show animation.
				if (text != currentSpeechBubble.currentText)
				{
					currentSpeechBubble.showIndicator = touchToContinue;
					currentSpeechBubble.currentText = text;
					currentSpeechBubble.Show();
				}
			}
		}

		public void Hide()
		{
			// Unity's overloaded == reports a destroyed component as null, so Hide does nothing
			// once the view is destroyed.
			if (this == null || gameObject == null)
			{
				return;
			}
			StopAllCoroutines();
			currentViewData = null;
			foreach (var setup in bubbleSetups)
			{
				setup.bubble.Hide();
			}
			touchCatcher.SetActive(false);
		}

		public void HideNonInstructorSpeechBubbles()
		{
			foreach (var setup in bubbleSetups)
			{
				if (!TutorialStep.instructorSpeakers.Contains(setup.speaker))
				{
					setup.bubble.Hide();
				}
			}
		}

		public void RefreshTutorial(TutorialViewData data)
		{
			currentViewData = data;
		}

		// private functions
		private Vector3 ConvertToUISpace(Vector2 position)
		{
			CanvasScaler canvasScaler = GetComponentInParent<CanvasScaler>();
			RectTransform canvasScale = canvasScaler.GetComponent<RectTransform>();

			Camera mainCamera = GameObject.Find("GameCamera").GetComponent<Camera>();

			// The input is treated as a world point seen by GameCamera. Viewport 0..1 is shifted
			// to -0.5..0.5 and scaled by the canvas size, giving coordinates relative to the
			// canvas center, e.g. viewport y 0.75 on a 1920-high canvas gives 480.
			Vector3 viewportPosition = mainCamera.WorldToViewportPoint(position);

			Vector3 uiPosition = new Vector3(
				(viewportPosition.x - 0.5f) * canvasScale.rect.width,
				(viewportPosition.y - 0.5f) * canvasScale.rect.height,
				0.0f);

			return uiPosition;
		}

		public void ShowFirstSessionEndAnimation(string text)
		{
			firstSessionEndMessage.text = text;
			firstSessionEndMessage.Play();
		}
	}
}
