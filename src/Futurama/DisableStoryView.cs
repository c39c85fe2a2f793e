/*
 * Shows the story popup with two buttons. Both start disabled with the disabled material in Awake
 * and are switched on by EnableButtonsAfter. Each button click raises its own event for the
 * mediator.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class DisableStoryView : WireableView, IDisableStoryView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI captionLabel;
		public TextMeshProUGUI enableStoryButtonLabel;
		public TextMeshProUGUI disbaleStoryButtonLabel;
		public Image           enableButtonImage;
		public Image           disableButtonImage;

		public Button enableButton;
		public Button disableButton;

		public Material enabledMaterial;
		public Material disabledMaterial;

		public event Action onEnableStory = delegate { };
		public event Action onDisableStory = delegate { };

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string captionText
		{
			set { captionLabel.text = value; }
		}

		public string enableStoryButtonText
		{
			set { enableStoryButtonLabel.text = value; }
		}

		public string disableStoryButtonText
		{
			set { disbaleStoryButtonLabel.text = value; }
		}

		void Awake()
		{
			enableButtonImage.material = disabledMaterial;
			disableButtonImage.material = disabledMaterial;
	
			enableButton.enabled = false;
			disableButton.enabled = false;
		}

		public void OnEnableStory()
		{
			onEnableStory.Invoke();
		}

		public void OnDisableStory()
		{
			onDisableStory.Invoke();
		}

		/// <summary>
		/// MonoBehaviour.Invoke finds EnableButtons by its name string, so renaming that method
		/// stops the buttons from ever turning on, and the compiler gives no error.
		/// </summary>
		public void EnableButtonsAfter(float delay)
		{
			Invoke("EnableButtons", delay);
		}

		/// <summary>
		/// Swaps both images to the enabled material and turns on both buttons together.
		/// </summary>
		void EnableButtons()
		{
			enableButtonImage.material = enabledMaterial;
			disableButtonImage.material = enabledMaterial;

			enableButton.enabled = true;
			disableButton.enabled = true;
		}
	}
}
