/*
 * Unity view for the end-of-content screen. Setters write strings into TextMeshPro labels, and the
 * close and retry buttons are forwarded as events. It starts with the no-countdown panel shown.
 * SetCountdown switches to the timer panel, and then Update counts the time down each frame,
 * rewriting the day, hour, minute and second fields. It raises onTimerFinished once the remaining
 * time reaches zero.
 */
using TMPro;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Futurama
{
	public class EndOfContentView : WireableView, IEndOfContentView
	{

		/// <summary>
		/// The three looks of the retry button, applied by SetRetryButtonState.
		/// </summary>
		public enum RetryButtonState
		{
			Inactive,
			Active,
			Retrying
		}

		//components
		public TextMeshProUGUI title;
		public TextMeshProUGUI countdownCaption;
		public TextMeshProUGUI noCountdownCaption;
		public TextMeshProUGUI lowerCaption;
		public TextMeshProUGUI retryButtonLabel;
		public GameObject noCountdownPanel;
		public GameObject timerPanel;
		public GameObject retryButton;
		public GameObject retrySpinner;
		public TextMeshProUGUI daysValue;
		public TextMeshProUGUI daysLabel;
		public TextMeshProUGUI hoursValue;
		public TextMeshProUGUI hoursLabel;
		public TextMeshProUGUI minutesValue;
		public TextMeshProUGUI minutesLabel;
		public TextMeshProUGUI secondsValue;
		public TextMeshProUGUI secondsLabel;
		public CharacterComponent characterComponent;
		public WorldBackgroundComponent worldBackgroundComponent;
		public Image characterImage;
		public Image backgroundImage;
		public Material blackWhiteMaterial;
		public Material filledMaterial;

		//event callbacks
		public event Action onClose = delegate {};
		public event Action onTimerFinished = delegate {};
		public event Action onRetry = delegate {};
		
		//member vars
		private TimeSpan _currentTimeSpan;
		/// <summary>
		/// Set to true only by SetCountdown; it decides which panel is visible and whether Update
		/// counts down.
		/// </summary>
		private bool _displayTimer;

		//string properties
		public string titleText { set { title.text = value; } }
		public string countdownCaptionText { set { countdownCaption.text = value; } }
		public string noCountdownCaptionText { set { noCountdownCaption.text = value; } }
		public string lowerCaptionText { set { lowerCaption.text = value; } }
		public string retryButtonText { set { retryButtonLabel.text = value; } }
		public string daysValueText { set { daysValue.text = value; } }
		public string daysLabelText { set { daysLabel.text = value; } }
		public string hoursValueText { set { hoursValue.text = value; } }
		public string hoursLabelText { set { hoursLabel.text = value; } }
		public string minutesValueText { set { minutesValue.text = value; } }
		public string minutesLabelText { set { minutesLabel.text = value; } }
		public string secondsValueText { set { secondsValue.text = value; } }
		public string secondsLabelText { set { secondsLabel.text = value; } }

		private void Awake()
		{
			_displayTimer = false;
			timerPanel.SetActive(_displayTimer);
			noCountdownPanel.SetActive(!_displayTimer);
		}

		//UnityEvents
		public void OnClose()
		{
			onClose();
		}

		public void OnRetry()
		{
			onRetry();
		}

		#region IEndOfContentView implementation

		/// <summary>
		/// Inactive hides the whole button. Active shows it clickable with its label and no
		/// spinner. Retrying keeps it visible but disables the Button component so it cannot be
		/// clicked again, and swaps the label for the spinner.
		/// </summary>
		public void SetRetryButtonState(RetryButtonState active)
		{
			switch (active)
			{
				case RetryButtonState.Inactive:
					retryButton.SetActive(false);
					break;
				case RetryButtonState.Active:
					retryButton.SetActive(true);
					retryButton.GetComponent<Button>().enabled = true;
					retrySpinner.SetActive(false);
					retryButtonLabel.gameObject.SetActive(true);
					break;
				case RetryButtonState.Retrying:
					retryButton.SetActive(true);
					retryButton.GetComponent<Button>().enabled = false;
					retrySpinner.SetActive(true);
					retryButtonLabel.gameObject.SetActive(false);
					break;
			}
		}

		public void SetCharacter(string character, bool filled)
		{
			// Only the character name is passed on; the other four arguments are empty strings.
			characterComponent.SetCharacter(character, string.Empty, string.Empty, string.Empty, string.Empty);
		}

		public void SetWorldBackground(string worldName, bool blackWhite)
		{
			worldBackgroundComponent.SetWorld(worldName);
		}

		public void SetCountdown(TimeSpan countDownTime)
		{
			// The fields are written here straight away, so they show the right values before the
			// first Update runs.
			_currentTimeSpan = countDownTime;
			_displayTimer = true;
			timerPanel.SetActive(_displayTimer);
			noCountdownPanel.SetActive(!_displayTimer);
			UpdateTimer();
		}

		private void UpdateTimer()
		{
			// "d2" pads to at least two digits, so 5 hours shows as "05"; 120 days still shows all
			// three digits.
			daysValueText = _currentTimeSpan.Days.ToString("d2");
			hoursValueText = _currentTimeSpan.Hours.ToString("d2");
			minutesValueText = _currentTimeSpan.Minutes.ToString("d2");
			secondsValueText = _currentTimeSpan.Seconds.ToString("d2");
		}

		private void Update()
		{
			// Handling the timer on client side ...
			if (_displayTimer && _currentTimeSpan.TotalSeconds > 0)
			{
				// ... to calculate the "seconds" with the internal frame time ...
				TimeSpan timeToSubtract = new TimeSpan(0,0,0,0, (int)(-Time.deltaTime*1000.0f));

				_currentTimeSpan = _currentTimeSpan.Add(timeToSubtract);

				UpdateTimer();

				// After this the guard at the top of Update fails, so the event fires once per
				// SetCountdown.
				if (_currentTimeSpan.TotalSeconds <= 0)
				{
					onTimerFinished();
				}
			}
		}
		#endregion
	}
}
