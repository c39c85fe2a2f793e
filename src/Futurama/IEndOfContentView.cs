/*
 * Sets a character and a world background, each with a state flag, and a retry button state. It
 * also takes a countdown written as day, hour, minute and second value and label texts. Close,
 * timer-finished and retry come back as events.
 */
using System;

namespace Alsanor.Futurama
{
    using UnityEngine;
    using Alsanor.Strange.Mediators;

    public interface IEndOfContentView : IWireableView, IMediatableView
    {
        event Action onClose;
        event Action onTimerFinished;
        event Action onRetry;

        string titleText { set; }
        string countdownCaptionText { set; }
        string noCountdownCaptionText { set; }
        string lowerCaptionText { set; }
        string retryButtonText { set; }
        string daysValueText { set; }
        string daysLabelText { set; }
        string hoursValueText { set; }
        string hoursLabelText { set; }
        string minutesValueText { set; }
        string minutesLabelText { set; }
        string secondsValueText { set; }
        string secondsLabelText { set; }

        void SetCharacter(string character, bool filled);
        void SetWorldBackground(string worldName, bool blackWhite);

        /// <summary>
        /// Takes the remaining time as a TimeSpan, while the value and label texts above are set
        /// separately.
        /// </summary>
        void SetCountdown(TimeSpan countDownTime);
        void SetRetryButtonState(EndOfContentView.RetryButtonState active);
    }
}
