// Stand-in for the engine (Unity): application, time, input, logging, saved preferences, the web
// request, the social platform (signed in, calls printed) and UI text. Not the engine; only the
// members the scripts call, plus what the host needs to feed input and name a preferences file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Touches and keys last one frame; the host feeds them before the frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static void AddTouch(Vector2 position, TouchPhase phase) => touches.Add(new Touch { position = position, phase = phase });
        public static void PressKey(KeyCode key) => keys.Add(key);
        internal static void EndFrame() { touches.Clear(); keys.Clear(); }
    }

    public static class Time
    {
        public static float deltaTime => Engine.Step;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.log.Add("" + message);
            Console.WriteLine("" + message);
        }
    }

    public static class Application
    {
        /// <summary>A setting the host changes (the player's offline / online).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>Deferred to the end of the frame; the last call wins.</summary>
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
    }

    /// <summary>In memory, and in a file once the host names one, so a later launch sees the values.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        /// <summary>Reads the file (if any) and writes every change to it; null keeps values in memory.</summary>
        public static void UseFile(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
            }
        }

        public static int GetInt(string key, int defaultValue) =>
            values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            values[key] = value;
            if (file != null)
                File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social: signed in");
            callback(true);
        }
    }

    /// <summary>The sign-in service: always signed in; what is reported or shown is printed.</summary>
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social.ReportProgress " + achievementID + " " + progress);
            callback(true);
        }
        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, int i) { fields.Add(new KeyValuePair<string, string>(fieldName, i.ToString())); }
    }

    /// <summary>
    /// A real HTTP POST of the form (HttpClient, so http_proxy is honoured), finished before the
    /// constructor returns; a routine that yields it resumes the next frame.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text = "";
        public string error;

        public WWW(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }
}

// Named by `using` lines only; nothing is called from them.
namespace UnityEngine.Purchasing { }
namespace UnityEngine.SceneManagement { }
