// Stand-in for Unity's Input (touches from the host; touch 0 also drives the mouse as on a phone), Screen,
// Application, SystemInfo, PlayerPrefs (a file under the data folder) and Debug (stdout).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    /// <summary>
    /// Input.NextFrame turns the host's finger positions into touches, matched by index. A new
    /// index begins. A held one is Moved or Stationary, depending on whether it changed. A released
    /// one reports Ended for one frame. Touch 0 also sets the mouse. Screen takes its size from a
    /// 1280×720 picture until the host sets one. PlayerPrefs keeps escaped key=value lines in a
    /// text file under the data folder, which Save writes.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static Vector2[] fingers = new Vector2[0];
        private static List<Touch> touches = new List<Touch>();
        private static Vector3 mouse;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended; }

        internal static void NextFrame()
        {
            List<Touch> next = new List<Touch>();
            for (int i = 0; i < Math.Max(fingers.Length, touches.Count); i++)
            {
                bool held = i < touches.Count && touches[i].phase != TouchPhase.Ended;
                if (i >= fingers.Length)
                {
                    if (held)
                    {
                        next.Add(new Touch { position = touches[i].position, phase = TouchPhase.Ended });
                    }
                    continue;
                }
                Touch t = new Touch { position = fingers[i], phase = TouchPhase.Began };
                if (held)
                {
                    t.deltaPosition = fingers[i] - touches[i].position;
                    t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                next.Add(t);
            }
            touches = next;
            if (touches.Count > 0)
            {
                mouse = touches[0].position;
            }
        }

        internal static void Reset()
        {
            fingers = new Vector2[0];
            touches.Clear();
            mouse = Vector3.zero;
        }
    }

    public static class Screen
    {
        internal static Texture2D picture;

        internal static Texture2D Picture
        {
            get
            {
                if (picture == null)
                {
                    picture = new Texture2D(1280, 720);
                }
                return picture;
            }
        }

        public static int width { get { return Picture.width; } }
        public static int height { get { return Picture.height; } }
        /// <summary>
        /// This stub always returns 96, whereas Unity reports the device's physical DPI, or 0 when
        /// it cannot tell.
        /// </summary>
        public static float dpi { get { return 96; } }
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        internal static string dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// This stub always returns "1.0", whereas Unity returns the version set in the Player
        /// settings.
        /// </summary>
        public static string version { get { return "1.0"; } }

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static NetworkReachability internetReachability
        {
            get { return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        internal static void Log(string condition, LogType type)
        {
            Console.WriteLine(condition);
            if (logMessageReceived != null)
            {
                // The stack trace passed to listeners is empty here, whereas Unity passes the
                // message's stack trace.
                logMessageReceived(condition, string.Empty, type);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), LogType.Log); }
        public static void LogWarning(object message) { Application.Log(message.ToString(), LogType.Warning); }
        public static void LogError(object message) { Application.Log(message.ToString(), LogType.Error); }
        public static void LogException(Exception e) { Application.Log(e.ToString(), LogType.Exception); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }

        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string deviceModel { get { return Environment.MachineName + " (" + RuntimeInformation.OSArchitecture + ")"; } }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string line in File.ReadAllLines(loadedFrom))
                        {
                            int i = line.IndexOf('=');
                            prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
                        }
                    }
                }
                return prefs;
            }
        }

        internal static void Reload() { prefs = null; }

        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Prefs.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }

        public static void DeleteKey(string key) { Prefs.Remove(key); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> p in Prefs)
            {
                lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value));
            }
            File.WriteAllLines(FilePath, lines);
        }
    }
}
