using System;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// The phone's part in the app's life: a link the app is opened with, and time passing.
    /// </summary>
    public partial class Host
    {
        /// <summary>
        /// A link opened on the phone: the player, away from the app, taps it, and the app comes
        /// back from the background opened with it.
        /// </summary>
        private static void OpenURL(string url)
        {
            if (!FrameLoop.paused)
            {
                FrameLoop.Pause(true);
            }
            Application.absoluteURL = url;
            FrameLoop.Pause(false);
        }

        /// <summary>
        /// Time passes: the clocks the code reads move on, and the next frames run what has come due.
        /// </summary>
        private static void Wait(int seconds)
        {
            if (seconds < 0)
            {
                throw new ArgumentException("time does not go back: " + seconds);
            }
            Alsanor.ThreadSafe.Time.passed += TimeSpan.FromSeconds(seconds);
            FrameLoop.Wait(seconds);
        }
    }
}
