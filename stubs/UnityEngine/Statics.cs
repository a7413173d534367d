// Stand-in for the Unity engine's static services: Time, Input (fed by the host), PlayerPrefs
// (in memory), Application (scene loads through the host), Screen and Debug.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, scale = 1f;
        internal static bool inFixed;
        public static float time { get; private set; }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Reset()
        {
            time = 0; scaledDelta = 0; scale = 1f; frameCount = 0; realtimeSinceStartup = 0; fixedDeltaTime = 0.02f;
        }
        internal static void BeginFrame(float dt)
        {
            frameCount++;
            realtimeSinceStartup += dt;
            scaledDelta = dt * scale;
            time += scaledDelta;
        }
    }

    public enum KeyCode { None, Escape, Return, Space, Backspace, UpArrow, DownArrow, LeftArrow, RightArrow, G, M, P }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        static string typed = "";

        public static Vector3 mousePosition { get; set; }
        public static string inputString { get { return typed; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static int touchCount { get { return touchList.Length; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        static string Name(KeyCode key)
        {
            string n = key.ToString().ToLowerInvariant();
            return n.EndsWith("arrow") ? n.Substring(0, n.Length - 5) : n;
        }

        public static bool GetKey(string name) { return held.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
        public static bool GetKeyUp(string name) { return !held.Contains(name) && heldBefore.Contains(name); }
        public static bool GetMouseButton(int button) { return GetKey("mouse " + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown("mouse " + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp("mouse " + button); }
        /// <summary>
        /// A button name the host never set reads false. Unity throws an ArgumentException for a
        /// button that is not defined in its Input Manager.
        /// </summary>
        public static bool GetButton(string name) { return GetKey("button " + name); }
        public static bool GetButtonDown(string name) { return GetKeyDown("button " + name); }
        /// <summary>
        /// An axis the host never set reads 0. Unity throws an ArgumentException for an axis that
        /// is not defined in its Input Manager.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }

        // ---- the host's side: what the player does this frame ----
        public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        public static void SetKey(KeyCode key, bool down) { SetKey(Name(key), down); }
        public static void SetMouseButton(int button, bool down) { SetKey("mouse " + button, down); }
        public static void SetButton(string name, bool down) { SetKey("button " + name, down); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetTouches(params Touch[] touches) { touchList = touches; }
        public static void Type(string text) { typed += text; }

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            typed = "";
        }
        internal static void Reset()
        {
            held.Clear(); heldBefore.Clear(); axes.Clear(); touchList = new Touch[0]; typed = ""; mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
        /// <summary>
        /// Nothing is written here, so values live only in memory for the life of the process.
        /// Unity writes the preferences to disk.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>A licence check of the player build: false in the stand-in, and nothing sets it.</summary>
        public static bool genuine { get { return false; } }

        public static void LoadLevel(int index) { Host.Load(index, false); }
        public static void LoadLevel(string name) { Host.Load(name, false); }
        public static void LoadLevelAdditive(string name) { Host.Load(name, true); }
        public static void Quit() { Host.QuitRequested = true; }

        internal static void Reset() { loadedLevel = 0; loadedLevelName = ""; }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static bool showCursor { get; set; } = true;
        public static Resolution[] resolutions { get; set; } = new Resolution[0];

        /// <summary>
        /// The new size shows in width and height at once. Unity applies a resolution change only
        /// when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
        /// <summary>
        /// The preferred refresh rate is ignored here, while Unity tries to use it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
        internal static void Reset() { SetResolution(1280, 720, false); showCursor = true; resolutions = new Resolution[0]; }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public static class Debug
    {
        public static readonly List<string> Messages = new List<string>();
        public static void Log(object message) { Messages.Add(Convert.ToString(message)); }
        public static void LogError(object message) { Log(message); Console.Error.WriteLine(message); }
    }
}
