/*
 * Static stopwatch that logs elapsed time. Start records the start time and installs Log.Info as
 * logHandler if none is set. Each Mark then logs the total time since Start and the time since the
 * previous mark. Mark needs logHandler to be set, which Start ensures.
 */
using System;
using Alsanor.Futurama;
using Alsanor.ThreadSafe;

namespace Alsanor.Utils
{
    public static class Timer
    {
        private const float DELTA_TIME_WARN = 1.0f;

        public static Action<string> logHandler{ get; set; }

        public static DateTime start{ get; private set; }

        public static DateTime lastMark{ get; private set; }

        public static int nMark{ get; private set; }

        private static string _lastMarkMessage = string.Empty;

        public static void Start()
        {
            if (logHandler == null)
            {
                logHandler = Log.Info;
            }
            DateTime now = Time.Now();
            start = now;
            lastMark = now;
            nMark = 0;
            logHandler("TIMER : START");
        }

        public static void Mark(string message = "")
        {
            // Stored before formatting, so MarkEnd reuses the plain text: Mark("load") followed by
            // MarkEnd logs " [load :: DONE]".
            _lastMarkMessage = message;
            DateTime now = Time.Now();
            TimeSpan deltaDuration = now - lastMark;
            TimeSpan currentDuration = now - start;
            lastMark = now;
            ++nMark;
            if (message != string.Empty)
            {
                message = " [" + message + "]";
            }
            else
            {
                message = "MARK " + nMark;
            }
            // Times print with three decimals. A gap of more than DELTA_TIME_WARN (1 second) since
            // the last mark appends "!!!!!!!!".
            string timeMessage = string.Format("TIMER : {0} total = {1:.000}s, delta = {2:.000}s {3}", message, currentDuration.TotalSeconds, deltaDuration.TotalSeconds, deltaDuration.TotalSeconds > DELTA_TIME_WARN ? "!!!!!!!!" : string.Empty);
            logHandler(timeMessage);
        }

        public static void MarkEnd()
        {
            Mark(_lastMarkMessage + " :: DONE");
        }
    }
}
