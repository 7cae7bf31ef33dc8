// Stands in for Unity's UnityEngine.Application, SceneManagement, Debug, WWW, Screen, Input, Handheld and the
// attributes the scripts use: plain, scene loads go through EngineLoop, Debug prints to the console.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        // A desktop player: neither the editor (whose branches unlock modes and read the editor's push config)
        // nor Android (whose branches serve the device SDKs), so the game's plain player path runs.
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath
        {
            get { var d = Environment.GetEnvironmentVariable("GAME_DATA_DIR"); return string.IsNullOrEmpty(d) ? Directory.GetCurrentDirectory() : d; }
        }
        // The process goes on (a host or test ends it); what Unity saves on quitting is saved.
        public static void Quit() => PlayerPrefs.Save();
        // Both load at the end of the current frame.
        public static void LoadLevel(string name) => EngineLoop.RequestLoad(name, null);
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            EngineLoop.RequestLoad(levelName, op);
            return op;
        }
    }

    public static class Debug
    {
        // A release build, as on a device.
        public static bool isDebugBuild => false;
        public static void Log(object message) => Console.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Console.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception e)
        {
            var at = e.StackTrace?.Split('\n')[0].Trim();
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""));
        }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    // Requests over System.Net.Http; an unusable URL fails at once with an error.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(string text, string error)> m_task;
        public WWW(string url) { EngineLoop.RequestSent(); m_task = Get(url); }
        static async Task<(string, string)> Get(string url)
        {
            try
            {
                using (var r = await s_http.GetAsync(url))
                {
                    var t = await r.Content.ReadAsStringAsync();
                    return (t, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
                }
            }
            catch (Exception e) { return ("", e.Message); }
            finally { EngineLoop.RequestAnswered(); }
        }
        public bool isDone => m_task.IsCompleted;
        public string text => isDone ? m_task.Result.text : "";
        public string error => isDone ? m_task.Result.error : null;
        public override bool keepWaiting => !isDone;
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    // No keyboard or mouse: nothing is ever pressed. The touches on the screen this frame are what the host
    // sets (a drag read from its standard input).
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition => Vector3.zero;
        public static bool GetKeyDown(string name) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static float GetAxis(string axisName) => 0;
    }
    public struct Touch { public Vector2 position; public TouchPhase phase; }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => false;
    }

    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;
        public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
    }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineLoop.RequestLoad(sceneName, null);
    }
}
