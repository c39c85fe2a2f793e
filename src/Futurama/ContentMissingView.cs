/*
 * A view for the content-missing prompt whose setters write straight into TextMeshPro labels.
 * SetButtonState shows the buttons that fit one prompt kind. Each button's UI action raises one of
 * five events, and several buttons share an event: Download and Yes raise onDownload; Close,
 * RemindMe and WifiOnly raise onClose; Always raises onDownloadMobile.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Futurama;

namespace Alsanor.Futurama
{
	public class ContentMissingView: WireableView, IContentMissingView
	{
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI infoLabel;
		public TextMeshProUGUI statusLabel;
		public TextMeshProUGUI downloadButtonLabel;
		public TextMeshProUGUI remindMeButtonLabel;
		public TextMeshProUGUI alwaysButtonLabel;
		public TextMeshProUGUI wifiOnlyButtonLabel;
		public TextMeshProUGUI yesButtonLabel;
		public TextMeshProUGUI updateAppButtonLabel;
		public TextMeshProUGUI offlineLabel;

		public GameObject downloadButton;
		public GameObject remindMeButton;
		public GameObject alwaysButton;
		public GameObject wifiOnlyButton;
		public GameObject yesButton;
		public GameObject updateButton;
		public GameObject offlineButton;

		public GameObject offlineSpinner;
		public GameObject downloadSpinner;

		/// <summary>
		/// Each event starts with an empty delegate, so raising it with no subscriber does not
		/// throw.
		/// </summary>
		public event Action onDownload = () => {};
		public event Action onDownloadMobile = () => {};
		public event Action onClose = () => {};
		public event Action onUpdateApp = () => {};
		public event Action onOffline = () => {};

		public string titleText
		{
			set { titleLabel.text = value; }
		}

		public string infoText
		{
			set { infoLabel.text = value; }
		}

		public string downloadButtonText
		{
			set { downloadButtonLabel.text = value; }
		}

		public string remindMeButtonText
		{
			set { remindMeButtonLabel.text = value; }
		}

		public string alwaysButtonText
		{
			set { alwaysButtonLabel.text = value; }
		}

		public string wifiOnlyButtonText
		{
			set { wifiOnlyButtonLabel.text = value; }
		}

		public string yesButtonText
		{
			set { yesButtonLabel.text = value; }
		}

		public string updateAppButtonText
		{
			set { updateAppButtonLabel.text = value; }
		}

		public string offlineButtonText
		{
			set { offlineLabel.text = value; }
		}

		/// <summary>
		/// Setting this to true disables the retry button, shows its spinner and hides its label;
		/// false reverses all three.
		/// </summary>
		public bool offlineButtonBusy
		{
			set {
				
				offlineButton.GetComponent<Button>().interactable = !value;
				offlineSpinner.SetActive (value);
				offlineLabel.gameObject.SetActive (!value);
			}
		}

		public string statusText
		{
			set { statusLabel.text = value; }
		}

		/// <summary>
		/// The status label starts hidden; statusText changes only its text, never its visibility.
		/// </summary>
		private void Awake()
		{
			statusLabel.gameObject.SetActive (false);
		}

		/// <summary>
		/// Each object is active for exactly one prompt kind, and EarlyDownload and
		/// EarlyMobileDataDownload each show a pair. With None, nothing is shown.
		/// </summary>
		public void SetButtonState (ShouldShowContentMissing.ContentMissingPrompt state)
		{
			yesButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload);
			remindMeButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.EarlyDownload);
			alwaysButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload);
			wifiOnlyButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.EarlyMobileDataDownload);
			downloadButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.RequiredContentMissing);
			updateButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.AppUpdateRequired);
			downloadSpinner.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.Downloading);
			offlineButton.SetActive (state == ShouldShowContentMissing.ContentMissingPrompt.Offline);
		}
		
		// -- UI Actions
		public void OnDownload()
		{
			onDownload ();
		}

		public void OnYes()
		{
			onDownload ();
		}

		public void OnClose()
		{
			onClose ();
		}

		public void OnRemindMe()
		{
			onClose ();
		}

		public void OnAlways()
		{
			onDownloadMobile ();
		}

		public void OnWifiOnly()
		{
			// WiFi-only takes the same path as closing: the prompt is dismissed and no download
			// starts.
			onClose ();
		}

		public void OnUpdateApp()
		{
			onUpdateApp ();
		}

		public void OnOffline()
		{
			onOffline ();
		}
	}
}
