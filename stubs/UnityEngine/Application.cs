// Stand-in for Unity's platform statics (Unity engine): Application, Screen, SystemInfo, Input, Social, Debug and Resources, with their enums, for a headless player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    // The languages the game localizes, with Unity's values.
    public enum SystemLanguage
    {
        Danish = 8,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Italian = 21,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Swedish = 35,
        Turkish = 37,
        Unknown = 42
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Exception = 4
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Application
    {
        private static string _persistentDataPath;

        // The headless player runs on its plain (non-Android) path.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        // Reachable (as over Wi-Fi): every service the code reaches through it is a local stand-in.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath
        {
            get { return Directory.GetCurrentDirectory(); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        // A writable folder, by default under the system temp folder; created on first read.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngine.persistentData");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        // The deep link the app was last opened with; none until the start opens one (or a test sets one).
        public static string absoluteURL { get; set; } = string.Empty;

        public static void OpenURL(string url)
        {
        }

        // OnApplicationQuit reaches the running behaviours; the host program then ends.
        public static void Quit()
        {
            FrameLoop.Quit();
        }
    }

    public static class Screen
    {
        private static ScreenOrientation _orientation = ScreenOrientation.Portrait;

        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        // 0 means unknown, as on a device that does not report it.
        public static float dpi
        {
            get { return 0f; }
        }

        // Setting AutoRotation leaves the current orientation as it is, as on a device that has not turned.
        public static ScreenOrientation orientation
        {
            get { return _orientation; }
            set
            {
                if (value != ScreenOrientation.AutoRotation)
                {
                    _orientation = value;
                }
            }
        }

        public static int sleepTimeout { get; set; }

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; }

        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Headless"; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }
    }

    // No keyboard or pointer: nothing is ever pressed.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }
    }

    // No social platform: reports are taken locally and the achievements UI does not open. The
    // player the phone's platform account signs in is local; the start changes it as the phone would.
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null)
            {
                callback(true);
            }
        }

        public static void ShowAchievementsUI()
        {
        }
    }

    // Writes to standard error, keeping standard output for the host program.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes" };

        // The folder Load reads text assets from, relative to the working directory unless rooted; by default
        // the Resources folder shipped beside the program, as a built app holds its resources.
        public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        // The asset the host program supplies for the path, else a text asset read from <root>/<path> (trying .json,
        // .txt and .bytes when the path has no extension), or null.
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        // Assets the host program supplies by path, as the project's asset folders would.
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        // Makes the asset the host program supplies for a path it has not supplied yet (null for none); kept in prefabs.
        public static Func<string, Object> supply;

        // TextAsset reads a file; any other asset type is a supplied asset or a new blank placeholder named after the path.
        public static T Load<T>(string path) where T : Object
        {
            Object supplied;
            if (!prefabs.TryGetValue(path, out supplied) && supply != null && (supplied = supply(path)) != null)
            {
                prefabs[path] = supplied;
            }
            if (supplied is T)
            {
                return (T)supplied;
            }
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
            {
                return (T)(Object)LoadText(path);
            }
            Object asset;
            string name = Path.GetFileName(path);
            if (typeof(T) == typeof(GameObject))
            {
                asset = new GameObject(name, false);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(typeof(T), true);
                asset.name = name;
            }
            return (T)asset;
        }

        private static TextAsset LoadText(string path)
        {
            string file = Path.Combine(root, path);
            if (!Path.HasExtension(file))
            {
                foreach (string extension in TextExtensions)
                {
                    if (File.Exists(file + extension))
                    {
                        file += extension;
                        break;
                    }
                }
            }
            if (!File.Exists(file))
            {
                return null;
            }
            return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }
}
