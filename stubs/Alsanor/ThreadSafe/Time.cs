// Stand-in for Alsanor.ThreadSafe.Time (the maker's thread-safe helpers): wall-clock time and Unix epoch seconds, separate from UnityEngine.Time; the machine's clock, moved on by the time the host program lets pass.
using System;

namespace Alsanor.ThreadSafe
{
    /// <summary>
    /// Epoch times are whole seconds since 1970-01-01 UTC.
    /// </summary>
    public static class Time
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // The time the host program has let pass beyond the machine's clock.
        public static TimeSpan passed { get; set; }

        public static DateTime Now()
        {
            return DateTime.Now + passed;
        }

        public static DateTime UtcNow()
        {
            return DateTime.UtcNow + passed;
        }

        public static int EpochTime()
        {
            return EpochTime(UtcNow());
        }

        /// <summary>
        /// A local or unspecified time is taken as local time and converted to UTC first.
        /// </summary>
        public static int EpochTime(DateTime time)
        {
            return (int)Math.Floor((time.ToUniversalTime() - Epoch).TotalSeconds);
        }

        /// <summary>
        /// The UTC time of an epoch time.
        /// </summary>
        public static DateTime FromEpochTime(int epochTime)
        {
            return Epoch.AddSeconds(epochTime);
        }
    }
}
