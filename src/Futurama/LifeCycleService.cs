/*
 * Tracks whether the app is in the foreground or background and how long it last stayed in the
 * background. It also records whether the previous session ended without a recorded end. The time
 * the app went to the background is kept in a PersistentData file, so the duration survives a
 * process restart. Session start and end times are written as tick counts to two marker files
 * under the persistent data path. Awake compares the two markers before writing a new start, and a
 * start later than the end means no end was written after that start. The pause and quit callbacks
 * update the markers; the background and foreground signals are raised only in Unity mode.
 */
using System;
using System.IO;
using Alsanor.Services.ErrorAnalytics;
using Alsanor.Services.Utilities;
using Alsanor.ThreadSafe;
using Alsanor.Utils;
using UnityEngine;
using Log=Alsanor.Utils.Log;
using Time = Alsanor.ThreadSafe.Time;

namespace Alsanor.Futurama
{
    public class LifeCycleService : MonoBehaviour, ILifeCycleService
    {
        public enum State
        {
            Foreground, Background
        }

        public enum Mode
        {
            Unity, Native
        }

        /// <summary>
        /// The persisted shape. putToBackgroundTime holds epoch seconds and is set to 0 once the
        /// app returns to the foreground.
        /// </summary>
        class LifecycleServiceData
        {
            public int putToBackgroundTime { get; set; }
        }

        private const string PERSISTENT_DATA_FILENAME = "lifecyclePersistentData";

        private const string SESSION_MARKER_START = "start";
        private const string SESSION_MARKER_END = "end";

        public State state { get; private set; }

        /// <summary>
        /// Native mode suppresses only the two signal dispatches. Logging and the session markers
        /// are written in either mode.
        /// </summary>
        public Mode mode {
            set {
                if ( value != _mode ) {
                    _mode = value;
                }
            }

            get { return _mode; }
        }

        public AwakeFromBackgroundSignal awakeFromBackgroundSignal
        {
            set;
            get;
        }

        public GoToBackgroundSignal goToBackgroundSignal
        {
            set;
            get;
        }

        public int lastBackgroundDurationSeconds { get; private set; }

        public bool hasCrashedDuringLastSession { get; set; }

        private Mode _mode;

        private PersistentData<LifecycleServiceData> _persistentData;

        /// <summary>
        /// These locks are static, so all instances serialise their access to the shared marker
        /// files.
        /// </summary>
        private static readonly object sessionStartLock = new object();
        private static readonly object sessionEndLock = new object();

        void Awake()
        {
            Unity3D.Init();
            string path = Path.Combine(StoragePaths.SecureStoragePath, PERSISTENT_DATA_FILENAME);

            _persistentData = new PersistentData<LifecycleServiceData>(path);
            _persistentData.Load();

            mode = Mode.Unity;

            // For example, a stored 1000 and a current epoch time of 1090 give 90 seconds. A
            // stored 0 gives the whole current epoch value.
            lastBackgroundDurationSeconds = Time.EpochTime() - _persistentData.data.putToBackgroundTime;

            var sessionStart = GetSessionStart();
            var sessionEnd = GetSessionEnd();

            // When both markers are missing, both read as MinValue and no crash is reported. A
            // start file without an end file counts as a crash.
            hasCrashedDuringLastSession = sessionStart > sessionEnd;

            // Written only after the comparison; writing it earlier would make the new start
            // always exceed the old end.
            SetSessionStart(Time.Now());
        }

        void OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                lastBackgroundDurationSeconds = Time.EpochTime() - _persistentData.data.putToBackgroundTime;
                
                // Reset in memory only. The file is written again the next time the app goes to
                // the background.
                _persistentData.data.putToBackgroundTime = 0;
                state = State.Foreground;

                OnAwakeFromBackground();
            }
            else
            {
                _persistentData.data.putToBackgroundTime = Time.EpochTime();
                // Written immediately, so the time the app went to the background is on disk even
                // if the process never resumes.
                _persistentData.Write();
                
                state = State.Background;

                OnGotToBackground();
            }
        }

        void OnAwakeFromBackground()
        {
            Log.Info("LIFE CYCLE : AWAKE FROM BACKGROUND [" + _mode + "]");

            SetSessionStart(Time.Now());

            ErrorAnalytics.NotifyStart();

            if (awakeFromBackgroundSignal != null && _mode == Mode.Unity)
            {
                awakeFromBackgroundSignal.Dispatch();
            }
        }

        void OnGotToBackground()
        {
            Log.Info("LIFE CYCLE : GO TO BACKGROUND [" + _mode + "]");

            SetSessionEnd(Time.Now());

            if (goToBackgroundSignal != null && _mode == Mode.Unity)
            {
                goToBackgroundSignal.Dispatch();
            }
        }

        void OnApplicationQuit()
        {
            Log.Info("LIFE CYCLE : QUIT APP " + _mode);

            SetSessionEnd(Time.Now());
        }

        static string sessionMarkerDir
        {
            get
            {
                var sessionDirectory = Application.persistentDataPath + "/session/";
                // CreateDirectory does nothing when the folder already exists, so every marker
                // read or write first ensures the folder is present.
                Directory.CreateDirectory(sessionDirectory);
                return sessionDirectory;
            }
        }

        DateTime GetSessionStart()
        {
            lock(sessionStartLock)
            {
                return GetSessionTime(sessionMarkerDir + SESSION_MARKER_START);
            }
        }

        void SetSessionStart(DateTime value)
        {
            lock(sessionStartLock)
            {
                RetryIO.WriteAllText(sessionMarkerDir + SESSION_MARKER_START, value.Ticks.ToString());
            }
        }

        DateTime GetSessionEnd()
        {
            lock(sessionEndLock)
            {
                return GetSessionTime(sessionMarkerDir + SESSION_MARKER_END);
            }
        }

        void SetSessionEnd(DateTime value)
        {
            lock(sessionEndLock)
            {
                Log.Info("OK");
                RetryIO.WriteAllText(sessionMarkerDir + SESSION_MARKER_END, value.Ticks.ToString());
            }
        }

        DateTime GetSessionTime(string file)
        {
            if (RetryIO.Exists(file))
            {
                long sessionTime = 0;
                // A missing file or unparsable content yields DateTime.MinValue, which compares
                // earlier than any real time.
                if (Int64.TryParse(RetryIO.ReadAllText(file), out sessionTime))
                {
                    return new DateTime(sessionTime);
                }
            }

            return DateTime.MinValue;
        }
    }
}
