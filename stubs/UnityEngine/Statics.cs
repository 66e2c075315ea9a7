// Stand-in for Unity's UnityEngine static services (engine not available here): Debug (stdout), Time (loop clock),
// PlayerPrefs (JSON file in EngineHost.PrefsFolder), Application, Screen, SystemInfo, Input, Resources, WWW (HttpClient),
// GUIUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Line breaks are folded into " | ", so each message is one output line, unlike Unity,
            // which keeps multi-line messages.
            Console.Out.WriteLine(prefix + text.Replace("\r\n", " | ").Replace("\n", " | "));
        }

        public static void Log(object message) => Write("", message);
        public static void Log(object message, Object context) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("WARNING: ", message);
        public static void LogWarning(object message, Object context) => Write("WARNING: ", message);
        public static void LogError(object message) => Write("ERROR: ", message);
        public static void LogError(object message, Object context) => Write("ERROR: ", message);
        public static void LogErrorFormat(string format, params object[] args) => Write("ERROR: ", string.Format(format, args));
        public static void LogException(Exception exception) => Write("ERROR: ", exception);
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledTime => (float)Engine.time;
        public static float unscaledDeltaTime => Engine.deltaTime;
        public static float fixedTime => (float)Engine.fixedTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup => (float)Engine.time;
        /// <summary>
        /// Stored only: no clock value reads timeScale, so time and deltaTime are never scaled,
        /// unlike Unity; likewise unscaledTime and realtimeSinceStartup both return the loop clock.
        /// </summary>
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => Engine.frame;
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, string> s { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> i { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> f { get; set; } = new Dictionary<string, float>();
        }

        static Store store;

        // Without a PrefsFolder the values live in memory only.
        static string FilePath => string.IsNullOrEmpty(EngineHost.PrefsFolder) ? null : Path.Combine(EngineHost.PrefsFolder, "prefs.json");

        static Store Data
        {
            get
            {
                if (store != null) return store;
                store = new Store();
                try
                {
                    if (FilePath != null && File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
                }
                catch (Exception e)
                {
                    Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message);
                }
                return store;
            }
        }

        internal static void ResetCache() => store = null;

        static void Remove(string key) { Data.s.Remove(key); Data.i.Remove(key); Data.f.Remove(key); }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.s.TryGetValue(key, out string v) ? v : defaultValue;
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.i.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.f.TryGetValue(key, out float v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.s.ContainsKey(key) || Data.i.ContainsKey(key) || Data.f.ContainsKey(key);

        /// <summary>
        /// Each setter writes the file at once, unlike Unity, which keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Remove(key); Data.s[key] = value ?? ""; Save(); }
        public static void SetInt(string key, int value) { Remove(key); Data.i[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.f[key] = value; Save(); }
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        public static void Save()
        {
            if (FilePath == null) return;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: cannot write " + FilePath + ": " + e.Message);
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        /// <summary>
        /// Fixed at Android whatever the host runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool runInBackground { get; set; }
        public static bool isPlaying => true;
        public static bool isEditor => false;

        /// <summary>
        /// Only prints the URL; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            Engine.SendQuit();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size, unlike Unity, which reports the real window or display size; sleepTimeout is
        /// stored but has no effect.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        // Stable per machine and prefs folder, so each fresh prefs folder is a new device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string seed = Environment.MachineName + "|" + Path.GetFullPath(EngineHost.PrefsFolder ?? ".");
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
            }
        }

        public static string deviceModel => "Stand-in device (" + Environment.MachineName + ")";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static class Input
    {
        // The host may move the pointer before delivering a click.
        public static Vector3 mousePosition { get; set; }
    }

    public static class Resources
    {
        // No assets here: a blank instance named after the path.
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>
        /// A missing asset still yields an object for non-component, non-abstract types, and each
        /// call makes a new one, unlike Unity, which returns null for a missing path and the same
        /// loaded asset on repeat.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract) return null;
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = Path.GetFileName(path);
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public static class GUIUtility
    {
        static string copyBuffer = "";

        public static string systemCopyBuffer
        {
            get => copyBuffer;
            // Kept in memory and printed; the system clipboard is untouched, unlike Unity.
            set { copyBuffer = value ?? ""; Console.Out.WriteLine("Clipboard: " + copyBuffer); }
        }
    }

    // Plain HTTP GET on a background task; read the results on the loop once isDone.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool finished;
        string failure;
        byte[] body = new byte[0];
        Texture2D tex;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        long length = response.Content.Headers.ContentLength ?? 0;
                        var received = new MemoryStream();
                        byte[] buffer = new byte[4096];
                        int n;
                        while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            received.Write(buffer, 0, n);
                            if (length > 0) fraction = Math.Min(1f, (float)received.Length / length);
                        }
                        body = received.ToArray();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.InnerException?.Message ?? e.Message;
                }
                Console.WriteLine("[WWW] GET " + url + " -> " + (failure ?? body.Length + " bytes"));
                finished = true;
            });
        }

        public string url { get; }
        public bool isDone => finished;
        public override bool keepWaiting => !finished;
        volatile float fraction;
        public float progress => finished ? 1f : fraction;
        public string error => finished ? failure : null;
        public byte[] bytes => finished ? body : new byte[0];
        public string text => finished ? Encoding.UTF8.GetString(body) : "";

        public Texture2D texture
        {
            get
            {
                if (!finished) return new Texture2D(2, 2);
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(body);
                }
                return tex;
            }
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        /// <summary>
        /// Does nothing: the request keeps running, unlike Unity, whose Dispose aborts it.
        /// </summary>
        public void Dispose() { }
    }
}
