// Stand-in for Unity's engine services the scripts call: time, screen, input, application,
// PlayerPrefs, logging, yield instructions, WWW, and record-only devices (audio, animator, the
// Android activity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, Unknown }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static string identifier { get; internal set; } = "";
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.ChineseSimplified;
        /// <summary>Where PlayerPrefs.Save writes; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        /// <summary>How many times the game asked to quit.</summary>
        public static int QuitCount { get; private set; }
        public static void Quit() { QuitCount++; }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        internal static void Reset()
        {
            identifier = ""; systemLanguage = SystemLanguage.ChineseSimplified; targetFrameRate = 0; QuitCount = 0;
        }
    }

    /// <summary>Saved settings, kept in memory and written to a JSON file by Save().</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                        foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)))
                            values[kv.Key] = kv.Value is long l ? (int)l : kv.Value;
                }
                return values;
            }
        }
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        internal static void Reset() { values = new Dictionary<string, object>(); }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    public static class Debug
    {
        /// <summary>Every message logged since the last reset.</summary>
        public static readonly List<string> Logs = new List<string>();
        public static void Log(object message) { Logs.Add(message?.ToString()); }
        public static void LogError(object message) { Log(message); }
    }

    public enum KeyCode { None, Escape }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>A real HTTP GET; done when the reply (or the failure) is in. The request goes to
    /// Server (scheme, host and port) when the host set one, with the URL's path and query kept.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>The host's setting; Host.Reset points it at this machine.</summary>
        public static string Server;
        readonly System.Threading.Tasks.Task<string> task;
        public WWW(string url)
        {
            this.url = url;
            task = client.GetStringAsync(Server == null ? url : Server.TrimEnd('/') + new Uri(url).PathAndQuery);
        }
        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "timeout" : null; } }
        public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
        public void Dispose() { }
    }

    public class ScriptableObject : Object { }

    /// <summary>Art placeholders: a name and nothing else.</summary>
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Record-only audio: what was played, and on which source.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<(AudioSource source, AudioClip clip)> Played = new List<(AudioSource, AudioClip)>();
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Played.Add((this, clip)); }
        public void PlayOneShot(AudioClip c) { Played.Add((this, c)); }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Record-only animator: the triggers, bools and states it was given.</summary>
    public class Animator : Behaviour
    {
        public static readonly List<(Animator animator, string call)> Calls = new List<(Animator, string)>();
        public void SetTrigger(string name) { Calls.Add((this, "trigger " + name)); }
        public void SetBool(string name, bool value) { Calls.Add((this, "bool " + name + "=" + value)); }
        public void Play(string state) { Calls.Add((this, "play " + state)); }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); } }
        public float orthographicSize = 5;
        public Color backgroundColor;

        /// <summary>Orthographic projection: screen pixels to world units around the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2 / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Record-only bridge to the Android activity: every call made on it is kept.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<(string target, string method, object[] args)> Calls = new List<(string, string, object[])>();
        internal readonly string target;
        public AndroidJavaObject(string className, params object[] args) { target = className; }
        public void Call(string methodName, params object[] args) { Calls.Add((target, methodName, args)); }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(target + "." + fieldName);
            return default;
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
