// Stands in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: the messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...) found by name on the script's class as Unity finds them,
// coroutines and Invoke; and the yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation,
// CustomYieldInstruction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.transform;
        public override string name { get => m_go?.name; set => m_go.name = value; }
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();

        internal void Remove()
        {
            (this as MonoBehaviour)?.Teardown();
            m_go.m_comps.Remove(this);
            m_destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; (this as MonoBehaviour)?.UpdateState(); }
        }
        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<MonoBehaviour> s_all = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
        internal static int s_building;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool m_awake, m_on, m_started, m_dying;

        // A method of the script's class (or a base class below MonoBehaviour), any access, by name and parameter count.
        static MethodInfo Method(Type type, string name, int args)
        {
            if (s_methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == args) { m = mi; break; }
            return s_methods[(type, name, args)] = m;
        }

        internal object Call(string name, params object[] args)
        {
            var m = Method(GetType(), name, args.Length);
            if (m == null) return null;
            try { return m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // Brings the script in line with its object's state: Awake the first time the object is active in the
        // scene, OnEnable/OnDisable as it becomes active and enabled or stops being so; coroutines stop on deactivation.
        internal void UpdateState()
        {
            if (m_dying || m_destroyed || s_building > 0) return;
            bool act = m_go.IsLive && m_go.activeInHierarchy;
            if (act && !m_awake)
            {
                m_awake = true;
                s_starts.Add(this);
                Call("Awake");
                if (m_dying || m_destroyed) return;
                act = m_go.IsLive && m_go.activeInHierarchy;
            }
            bool on = act && m_enabled;
            if (on && !m_on) { m_on = true; Call("OnEnable"); }
            else if (!on && m_on) { m_on = false; Call("OnDisable"); }
            if (!act) StopAllCoroutines();
        }

        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.m_comps.ToArray()) (c as MonoBehaviour)?.UpdateState();
            foreach (var t in g.transform.m_children.ToArray()) Refresh(t.gameObject);
        }

        internal void Teardown()
        {
            if (m_dying) return;
            m_dying = true;
            if (m_on) { m_on = false; Call("OnDisable"); }
            if (m_awake) Call("OnDestroy");
            StopAllCoroutines();
            CancelInvoke();
            s_all.Remove(this);
            s_starts.Remove(this);
        }

        bool Alive => !m_dying && !m_destroyed;

        // Start, once, before the script's first Update, when it is active and enabled; of the scripts made together
        // the last made starts first, as the game's scripts expect (a panel's Start uses what its buttons' Starts set).
        internal static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                var due = s_starts.ToArray();
                Array.Reverse(due);
                foreach (var b in due)
                {
                    if (!b.Alive) { s_starts.Remove(b); continue; }
                    if (!b.m_on) continue;
                    s_starts.Remove(b);
                    b.m_started = true; any = true;
                    b.Call("Start");
                }
                if (!any) break;
            }
        }

        internal static void Each(string message)
        {
            foreach (var b in s_all.ToArray()) if (b.m_on && b.m_started && b.Alive) b.Call(message);
        }

        internal static void Broadcast(string message, object[] args)
        {
            foreach (var b in s_all.ToArray()) if (b.m_on && b.Alive) b.Call(message, args);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Method(GetType(), methodName, value == null ? 0 : 1) ?? Method(GetType(), methodName, value == null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Begin((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }
        Coroutine Begin(IEnumerator routine, string name)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!m_go.IsLive || !m_go.activeInHierarchy || !Alive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m_go.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_owner = this, m_it = routine, m_name = name };
            Coroutine.s_running.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(string methodName) => Coroutine.Stop(c => c.m_owner == (object)this && c.m_name == methodName);
        /// <summary>
        /// StopAllCoroutines is internal here, so the game's scripts can't call it, where Unity's
        /// StopAllCoroutines is public.
        /// </summary>
        internal void StopAllCoroutines() => Coroutine.Stop(c => c.m_owner == (object)this);

        sealed class Invocation { public MonoBehaviour b; public string name; public double at; public float rate; }
        static readonly List<Invocation> s_invokes = new List<Invocation>();

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (Method(GetType(), methodName, 0) == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else s_invokes.Add(new Invocation { b = this, name = methodName, at = Time.s_time + time, rate = repeatRate });
        }
        public void CancelInvoke() => s_invokes.RemoveAll(i => i.b == (object)this);
        public void CancelInvoke(string methodName) => s_invokes.RemoveAll(i => i.b == (object)this && i.name == methodName);
        public bool IsInvoking(string methodName) => s_invokes.Exists(i => i.b == (object)this && i.name == methodName);

        // Invokes due by now (scaled time); they go on while the object is inactive, as in Unity, and end with it.
        internal static void RunInvokes()
        {
            foreach (var i in s_invokes.ToArray())
            {
                if (Time.s_time + 1e-6 < i.at || !s_invokes.Contains(i)) continue;
                if (i.rate > 0) i.at += i.rate; else s_invokes.Remove(i);
                i.b.Call(i.name);
            }
        }

        internal static void Clear()
        {
            s_all.Clear(); s_starts.Clear(); s_invokes.Clear(); Coroutine.s_running.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Unlike Unity's class, this one does not implement IEnumerator, so it can't be stepped by
    /// hand or passed to StartCoroutine. A coroutine that yields one only polls keepWaiting, once a
    /// frame after Update.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>
    /// Unlike Unity's class, this one has no allowSceneActivation, priority or completed event.
    /// isDone and progress change only when EngineLoop finishes the pending scene load at the end
    /// of a frame, with progress jumping from 0 straight to 1.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    // A running coroutine. It resumes after Update when what it yielded is over: null (the next frame),
    // WaitForSeconds (scaled time), a nested IEnumerator or Coroutine (its end), AsyncOperation (isDone),
    // CustomYieldInstruction (!keepWaiting); WaitForEndOfFrame at the end of the frame.
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal MonoBehaviour m_owner;
        internal IEnumerator m_it;
        internal string m_name;
        internal bool m_done;
        object m_wait;
        double m_until;
        int m_frame;
        Coroutine m_inner, m_waiter;

        internal void Step()
        {
            while (!m_done)
            {
                m_frame = Time.frameCount;
                bool more;
                try { more = m_it.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (m_done) return;
                if (!more)
                {
                    m_done = true;
                    if (m_waiter != null && !m_waiter.m_done && m_waiter.m_wait == this) m_waiter.Step();
                    return;
                }
                m_wait = m_it.Current;
                m_inner = null;
                if (m_wait is WaitForSeconds w) m_until = Time.s_time + w.m_seconds;
                else if (m_wait is IEnumerator e)
                {
                    m_wait = m_inner = new Coroutine { m_owner = m_owner, m_it = e };
                    s_running.Add(m_inner);
                    m_inner.Step();
                }
                if (!(m_wait is Coroutine c)) return;
                if (!c.m_done) { c.m_waiter = this; return; }
            }
        }

        bool Ready(bool endOfFrame)
        {
            if (m_wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || m_frame == Time.frameCount) return false;
            switch (m_wait)
            {
                case WaitForSeconds _: return Time.s_time + 1e-6 >= m_until;
                case Coroutine c: return c.m_done;
                case AsyncOperation a: return a.isDone;
                case CustomYieldInstruction y: return !y.keepWaiting;
                default: return true;
            }
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (var c in s_running.ToArray())
            {
                if (c.m_done) continue;
                if (c.m_owner.m_destroyed || c.m_owner.m_dying) c.m_done = true;
                else if (c.Ready(endOfFrame)) c.Step();
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void Stop(Predicate<Coroutine> which)
        {
            foreach (var c in s_running.ToArray())
                if (which(c)) for (var k = c; k != null; k = k.m_inner) k.m_done = true;
        }
    }
}
