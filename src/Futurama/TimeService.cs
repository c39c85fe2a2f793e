/*
 * Estimates the current time from the last server response instead of trusting the device clock,
 * and keeps the newest server timestamp in a signed file on secure storage. Update and
 * OnApplicationPause call RefreshTimes, which persists a newer validated timestamp.
 * GetCurrentMinTime projects that timestamp forward using boot-time readings when a response is
 * validated, and otherwise returns the stored value.
 */
namespace Alsanor.Futurama
{
    using System;
    using System.IO;

    using Alsanor.ThreadSafe;
    using Alsanor.Utils;
    using Alsanor.Services;

    using UnityEngine;

    /// <summary>
    /// Provides a trusted time service that uses multiple sources.
    /// </summary>
    public class TimeService : MonoBehaviour, ITimeService
    {
        #region Fields

        static readonly DateTime JANUARY_FIRST_1970  = new DateTime(1970, 1, 1);      // used for epoch time calculations

        const string PERSISTENT_DATA_FILENAME = "timeServicePersistentData";
        /// <summary>
        /// After the start-up wait, RefreshTimes runs at most once per this many seconds of frame
        /// time.
        /// </summary>
        const float DELAY_BETWEEN_UPDATES = 60;                      // in second(s)

        private class TimeServiceData
        {
            public DateTime lastServerTime { get; set; }
        }

        /// <summary>
        /// Holds a signed string that corresponds to a <see cref="TimeServiceData"/> object.
        /// </summary>
        SignedPersistentData<TimeServiceData> _persistentData;
        float _currentDelay;
        #endregion

        #region Properties

        public DateTime currentMinTime
        {
            get
            {
                return this.GetCurrentMinTime ();
            }
        }

        public int currentMinEpochTime
        {
            get
            {
                // Whole seconds since 1970 for the minimum time; the int cast drops the fractional
                // part.
                return (int)(this.GetCurrentMinTime().Subtract(TimeService.JANUARY_FIRST_1970).TotalSeconds);
            }
        }

        public bool isTimeValidated
        {
            get
            {
                // True once a server response has supplied both a timestamp and a positive boot
                // time; until then callers get the stored fallback.
                return SBS.LastResponseTimestamp > DateTime.MinValue && SBS.LastResponseBootTime > 0;
            }
        }
        #endregion

        #region Initialization

        void Awake()
        {
            Unity3D.Init ();

            string filePath = Path.Combine(StoragePaths.SecureStoragePath, TimeService.PERSISTENT_DATA_FILENAME);
            this._persistentData = new SignedPersistentData<TimeServiceData>(filePath);
            // Loading here gives GetCurrentMinTime a fallback value before any server response
            // arrives.
            this._persistentData.Load ();

            this._currentDelay = 10f;   // lets give second delay to lets Initialization and object creation finish.
        }
        #endregion

        #region MonoBehaviour

        void Update()
        {
            if (this._currentDelay > 0)
            {
                this._currentDelay -= UnityEngine.Time.deltaTime;
                return;
            }
            this._currentDelay = DELAY_BETWEEN_UPDATES;     // in seconds

            this.RefreshTimes();
        }
        #endregion

        #region Private methods
        void RefreshTimes()
        {
            // Writes only when the response is newer than the stored value, so the persisted time
            // never moves backwards and an unchanged value is not rewritten each minute.
            if (this.isTimeValidated && SBS.LastResponseTimestamp > this._persistentData.data.lastServerTime)
            {
                this._persistentData.data.lastServerTime = SBS.LastResponseTimestamp;
                this._persistentData.Write();
            }
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // Puts the latest validated server time on disk as the app goes into the
                // background.
                this.RefreshTimes();
            }
        }

        DateTime GetCurrentMinTime ()
        {
            this.RefreshTimes();

            DateTime dateTime = default(DateTime);
            if (this.isTimeValidated)
            {
                DateTime bootDate     = TimeService.UnixTimeStampToDateTime(SBS.LastResponseBootTime);
                DateTime nativeNowUtc = TimeService.UnixTimeStampToDateTime(NativeHelpers.GetBootTime());

                // The result is the server timestamp, minus the device time at that response less
                // its boot date, plus the current UTC time less the current native boot date.
                // Example: timestamp at 1000 s, first gap 200 s, second gap 260 s gives 1000 - 200
                // + 260 = 1060 s.
                dateTime = SBS.LastResponseTimestamp.Subtract(SBS.LastResponseDeviceTimeUtc - bootDate).Add(Alsanor.ThreadSafe.Time.UtcNow() - nativeNowUtc);
            }
            else
            {
                // A DateTime property that was never assigned holds DateTime.MinValue.
                dateTime = this._persistentData.data.lastServerTime;
            }

            return dateTime;
        }
        #endregion

        #region Static methods

        /// <summary>
        /// SBS sending UTC Time in Unix time stamp (seconds passed since the 1970 January 1st, 00:00:00 UTC)
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
        {
            // milliseconds will always be cut. We are not interesting in MS.
            DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);      // UTC currently defined
            // Example: 86400 gives midnight UTC at the start of the epoch's second day.
            dtDateTime = dtDateTime.AddSeconds((int)unixTimeStamp);
            return dtDateTime;
        }

        #endregion
    }
}
