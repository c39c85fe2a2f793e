/*
 * Countdown label that rewrites its text every 0.2 seconds until an end time passes, then runs an
 * optional callback. Setup stores the end time, callback and formatter, falling back to an
 * hours:minutes:seconds format, and restarts a single refresh coroutine.
 */
namespace Alsanor.Futurama
{
	using Time = Alsanor.ThreadSafe.Time;
	using System;
	using System.Collections;
	using UnityEngine;

	public class TimerCountDownView : MonoBehaviour
	{
		public TMPro.TextMeshProUGUI textField;
		private DateTime _endTime;

		private Action _timerExpiredCallBack;
		private FormatTimerOutput _outputFormatting;
		public delegate string FormatTimerOutput(TimeSpan timeSpan);

		public void Setup(int endTime, Action timerExpiredCallBack = null, FormatTimerOutput outputFormatting = null)
		{
			// The integer end time is converted by Time.FromEpochTime before the DateTime overload
			// runs.
			Setup(Time.FromEpochTime(endTime), timerExpiredCallBack, outputFormatting);
		}

		public void Setup(DateTime endTime, Action timerExpiredCallBack = null, FormatTimerOutput outputFormatting = null)
		{
			_endTime = endTime;
			_timerExpiredCallBack = timerExpiredCallBack;
			_outputFormatting = outputFormatting;
			if(outputFormatting == null)
				_outputFormatting = DefaultTimerFormat;

			// Stops any earlier countdown so only one coroutine writes the text.
			StopAllCoroutines();
			StartCoroutine(RefreshCountDown());
		}

		private IEnumerator RefreshCountDown()
		{
			var waitFifthSecond = new WaitForSeconds(0.2f);
			while (gameObject.activeSelf)
			{
				var timeLeft = _endTime - Time.UtcNow(); 
				// A passed end time is clamped so the label never shows a negative span.
				if (timeLeft.TotalSeconds < 0.0)
					timeLeft = TimeSpan.Zero;

				textField.text = _outputFormatting(timeLeft);
				// The break comes after writing, so the label's last text is the zero span.
				if (timeLeft.TotalSeconds <= 0.0) 
					break;

				yield return waitFifthSecond;
			}

			if(_timerExpiredCallBack != null)
				_timerExpiredCallBack();
		}


		private string DefaultTimerFormat(TimeSpan timeSpan)
		{
			// Each part is padded to two digits; 3725 seconds gives "01:02:05".
			return string.Format("{0}:{1}:{2}", timeSpan.Hours.ToString("00"), timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
		}
	}

}
