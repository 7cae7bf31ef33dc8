// Stands in for Unity's player loop and UnityEngine.Time: EngineLoop (not a Unity type) is what a host drives,
// one frame at a time in Unity's order, with a fixed time step; it also loads scenes from the host's scene table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_real;
        internal static float s_delta, s_scale = 1;
        internal static int s_frame;
        public static float time => (float)s_time;
        public static float deltaTime => s_delta;
        public static float timeScale { get => s_scale; set => s_scale = value; }
        public static float realtimeSinceStartup => (float)s_real;
        public static int frameCount => s_frame;
    }

    public static class EngineLoop
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Action<GameObject>> Assets = new Dictionary<string, Action<GameObject>>();
        // Assets that an untyped Resources.Load(path) gives as another type than a prefab: path (or folder ending
        // in '/') -> type, e.g. a behaviour tree or animator controller the code casts the loaded object to.
        public static readonly Dictionary<string, Type> AssetTypes = new Dictionary<string, Type>();
        // What such an asset (not a prefab) holds, filled in when it is first loaded: path -> fill.
        public static readonly Dictionary<string, Action<Object>> AssetContents = new Dictionary<string, Action<Object>>();
        public static string CurrentScene { get; private set; } = "";
        public static float DeltaTime = 1f / 30f;
        public static event Action OnFrame;
        static readonly List<Action> s_posted = new List<Action>();
        static string s_pendingScene;
        static readonly List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();

        public static void Frame()
        {
            Time.s_frame++;
            Time.s_delta = DeltaTime * Time.s_scale;
            Time.s_time += Time.s_delta;
            Time.s_real += DeltaTime;
            MonoBehaviour.RunStarts();
            MonoBehaviour.Each("FixedUpdate");
            MonoBehaviour.Each("Update");
            Coroutine.Run(false);
            MonoBehaviour.RunInvokes();
            MonoBehaviour.Each("LateUpdate");
            if (OnFrame != null) foreach (Action a in OnFrame.GetInvocationList()) Safe(a);
            Action[] posted;
            lock (s_posted) { posted = s_posted.ToArray(); s_posted.Clear(); }
            foreach (var a in posted) Safe(a);
            Coroutine.Run(true);
            Object.RunDestroyQueue();
            if (s_pendingScene != null)
            {
                var ops = s_pendingOps.ToArray();
                s_pendingOps.Clear();
                LoadSceneNow(s_pendingScene);
                foreach (var op in ops) { op.progress = 1; op.isDone = true; }
            }
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }

        // Frames until Time.time has advanced by s (by real time while the time scale is 0).
        public static void RunSeconds(float s)
        {
            double t = Time.s_time + s - 1e-6, r = Time.s_real + s - 1e-6;
            while (Time.s_scale > 0 ? Time.s_time < t : Time.s_real < r) Frame();
        }

        public static void Post(Action a) { lock (s_posted) s_posted.Add(a); }

        // Requests sent and not answered yet (BestHTTP, WWW): a host that runs frames faster than real time waits
        // on them, as a device's frames give a server time to answer.
        static int s_requests;
        public static int RequestsInFlight => s_requests;
        internal static void RequestSent() => System.Threading.Interlocked.Increment(ref s_requests);
        internal static void RequestAnswered() => System.Threading.Interlocked.Decrement(ref s_requests);

        // Sends a message (e.g. OnApplicationFocus with false) to every active and enabled script, as the player does.
        public static void Broadcast(string message, params object[] args) => MonoBehaviour.Broadcast(message, args);

        internal static void RequestLoad(string name, AsyncOperation op)
        {
            s_pendingScene = name;
            if (op != null) s_pendingOps.Add(op);
        }

        // Destroys every scene object not kept by DontDestroyOnLoad, then builds the scene; its objects are all made
        // before any of them gets Awake/OnEnable, as when Unity loads a scene.
        public static void LoadSceneNow(string name)
        {
            s_pendingScene = null;
            foreach (var g in GameObject.s_all.ToArray())
                if (!g.m_destroyed && g.transform.m_parent == null && !g.m_asset && !g.m_dontDestroy) g.Kill(true);
            CurrentScene = name;
            if (!Scenes.TryGetValue(name, out var build)) { Debug.LogWarning("Scene '" + name + "' is not in the host's scene table: it stays empty."); return; }
            MonoBehaviour.s_building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { MonoBehaviour.s_building--; }
            foreach (var g in GameObject.s_all.ToArray()) if (!g.m_destroyed && g.transform.m_parent == null) MonoBehaviour.Refresh(g);
        }

        // For tests: every object destroyed (DontDestroyOnLoad ones and loaded assets too), placeholders forgotten,
        // coroutines, invokes, posted actions and a pending scene load dropped, time back to 0, event receivers forgotten,
        // the host's tables empty (as before the program registers them).
        public static void Reset()
        {
            Scenes.Clear(); Assets.Clear(); AssetTypes.Clear(); AssetContents.Clear();
            foreach (var g in GameObject.s_all.ToArray()) if (!g.m_destroyed && g.transform.m_parent == null) g.Kill(true);
            GameObject.s_all.Clear();
            GameObject.s_placeholders.Clear();
            Resources.s_cache.Clear();
            MonoBehaviour.Clear();
            Object.s_destroyQueue.Clear();
            lock (s_posted) s_posted.Clear();
            s_pendingScene = null;
            s_pendingOps.Clear();
            CurrentScene = "";
            Time.s_time = Time.s_real = 0; Time.s_delta = 0; Time.s_scale = 1; Time.s_frame = 0;
            Random.InitState(0);
            foreach (var clear in s_onReset) clear();
        }

        // Static tables of the other stand-ins (event receivers) that a new game starts without.
        internal static readonly List<Action> s_onReset = new List<Action>();

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
