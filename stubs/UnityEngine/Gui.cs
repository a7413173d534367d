// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout) and its WWW class.
// Nothing is drawn: fields return their text plus what was typed this frame, and a button
// returns true in the frame after the host clicked it. WWW does real HTTP in the background.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class GUIStyle { }
    public class GUISkin : Object { }
    public class GUILayoutOption { }
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
    }

    public static class GUI
    {
        static readonly HashSet<string> clicks = new HashSet<string>();
        static HashSet<string> clicked = new HashSet<string>();
        public static GUISkin skin { get; set; }

        /// <summary>The host's side: the button with this text is clicked in the next frame.</summary>
        public static void Click(string text) { clicks.Add(text); }
        internal static void BeginFrame()
        {
            clicked = new HashSet<string>(clicks);
            clicks.Clear();
        }
        internal static bool Pressed(string text) { return clicked.Contains(text); }

        public static string TextField(Rect position, string text, int maxLength) { return Type(text, maxLength); }
        internal static string Type(string text, int maxLength)
        {
            string result = text ?? "";
            foreach (char c in Input.inputString) // typed in order: backspace deletes, Return is no text
                if (c == '\b') result = result.Length > 0 ? result.Substring(0, result.Length - 1) : result;
                else if (c != '\n' && c != '\r' && result.Length < maxLength) result += c;
            return result.Length > maxLength ? result.Substring(0, maxLength) : result;
        }
    }

    public static class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.Type(text, maxLength); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    /// <summary>An HTTP GET, or a form POST, run in the background; a coroutine yielding it waits until done.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            request = Fetch(url, form);
        }

        static async Task<string> Fetch(string url, WWWForm form)
        {
            HttpResponseMessage response = await (form == null ? client.GetAsync(url)
                : client.PostAsync(url, new FormUrlEncodedContent(form.fields))).ConfigureAwait(false);
            string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
            return body;
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return isDone && request.Status == TaskStatus.RanToCompletion ? request.Result : ""; } }
        public string error
        {
            get { return isDone && request.IsFaulted ? request.Exception.GetBaseException().Message : null; }
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
