// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs, Debug and SystemInfo.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> touchesHeld = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        internal static Vector2? guiTap, tapNext;
        public static int touchCount { get { return touchesHeld.Count; } }
        public static Touch GetTouch(int index) { return touchesHeld[index]; }
        public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }
        /// <summary>
        /// Reads the same set as GetKeyDown, so a key counts only in the frame its press was
        /// queued, while Unity's GetKey stays true every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return frameKeys.Contains(key); }
        internal static void BeginFrame() { frameKeys.Clear(); frameKeys.UnionWith(keysDown); keysDown.Clear(); guiTap = tapNext; tapNext = null; }
        internal static void EndFrame() { frameKeys.Clear(); guiTap = null; }
        internal static void Clear() { keysDown.Clear(); frameKeys.Clear(); guiTap = tapNext = null; }
    }

    public enum KeyCode { None, Escape, G, H, R, T }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform { get { return PlayerHost.Platform; } }
        public static string dataPath { get { return PlayerHost.DataPath; } }
        public static string persistentDataPath { get { return PlayerHost.PersistentDataPath; } }
        public static string streamingAssetsPath { get { return PlayerHost.DataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Always "1.0" here; Unity returns the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static void OpenURL(string url) { PlayerHost.OpenedUrls.Add(url); }
        public static void Quit() { PlayerHost.QuitAsked = true; }
    }

    /// <summary>In memory for the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Debug
    {
        static void Write(string kind, object message)
        {
            var line = kind + message;
            PlayerHost.Log.Add(line);
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogException(Exception e) { Write("exception: ", e); }
        /// <summary>
        /// Draws nothing; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string here, not the device's model name as Unity reports it.
        /// </summary>
        public static string deviceModel { get { return "Host PC"; } }
    }
}
