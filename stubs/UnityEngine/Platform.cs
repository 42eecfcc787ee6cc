// Stand-in for the phone around the game: Debug console, Application, PlayerPrefs file, Screen, Input, Handheld and the Android activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            Engine.Exceptions.Add(e);
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Console.WriteLine(e.GetType().FullName + ": " + e.Message + " " + where);
        }
    }

    public enum RuntimePlatform { Android = 11 }

    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// Always Android, whatever machine runs the code.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Starts at 60 here, where Unity starts at -1.
        /// </summary>
        public static int targetFrameRate { get; set; } = 60;
        /// <summary>Where the game keeps its files; the player points it at a folder (--data or UNITY_PERSISTENT_DATA_PATH).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                               ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BallGame");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; PlayerPrefs.Unload(); }
        }
        /// <summary>
        /// Only logs the address; nothing is opened, unlike Unity.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }
    }

    /// <summary>Keys and values kept in PlayerPrefs.json under persistentDataPath, written on Save and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping })); }
        internal static void Unload() { values = null; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 here; Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    /// <summary>One pointer (finger or mouse button 0) whose events the player feeds in, one a frame.</summary>
    public static class Input
    {
        static readonly Queue<(string kind, Vector2 pos)> queue = new Queue<(string, Vector2)>();
        static bool held, down, up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is ever reported, so buttons 1 and 2 always give false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }

        /// <summary>Queues a touch: kind is down, move or up; x and y are screen pixels.</summary>
        public static void Touch(string kind, float x, float y) { queue.Enqueue((kind, new Vector2(x, y))); }

        internal static void BeginFrame()
        {
            down = up = false;
            if (queue.Count == 0) return;
            var e = queue.Dequeue();
            mousePosition = e.pos;
            if (e.kind == "down") { held = true; down = true; }
            else if (e.kind == "up") { held = false; up = true; }
        }
        internal static void Reset() { queue.Clear(); held = down = up = false; }
    }

    public static class Handheld
    {
        /// <summary>
        /// Only logs; the device does not vibrate.
        /// </summary>
        public static void Vibrate() { Debug.Log("[Handheld] Vibrate"); }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// Nothing runs in Java: the call is logged, and only showRewardedVideo,
        /// showISRewardedVideo and OpenNum get an answer, where Unity invokes the Java method.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + methodName + (args.Length > 0 ? " " + string.Join(" ", args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))) : ""));
            if (methodName == "showRewardedVideo" || methodName == "showISRewardedVideo") Answer("Rewarded 1 " + args[0]);
            else if (methodName == "OpenNum") Answer("OpenNum 1");
            else if (methodName == "nativeShare") Debug.Log("[Android] shared text \"" + args[0] + "\" with file " + args[1] + (File.Exists((string)args[1]) ? " (exists)" : " (missing)"));
        }

        /// <summary>The activity answers the game on the next frame by UnitySendMessage.</summary>
        static void Answer(string text)
        {
            Engine.RunNextFrame(() =>
            {
                GameObject receiver = GameObject.Find("GameSdkManager");
                if (receiver != null) receiver.SendMessage("SDKCallBack", text);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            // Any other class or field throws here, where Unity reads the Java static field.
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)activity;
            throw new InvalidOperationException("No static field " + fieldName + " on " + className);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int pending = -1;
        public static int ActiveScene { get; private set; } = -1;

        /// <summary>The player registers how each scene of the build is made.</summary>
        public static void Register(int buildIndex, Action build) { scenes[buildIndex] = build; }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not in the build");
            pending = sceneBuildIndex;
        }

        /// <summary>At the end of the frame: the old scene's objects go, the new scene's are made.</summary>
        internal static void ProcessLoad()
        {
            if (pending < 0) return;
            int index = pending;
            pending = -1;
            foreach (GameObject root in Engine.roots.ToList())
                if (!root.dontDestroy) Engine.DestroyNow(root);
            ActiveScene = index;
            scenes[index]();
        }
        internal static void Reset() { pending = -1; ActiveScene = -1; }
    }
}
