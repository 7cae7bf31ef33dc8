// Stands in for Unity's events (UnityEngine.Events.UnityEvent, UnityAction): real listener lists; and for the
// editor's UnityEditor.Events.UnityEventTools, with which the host sets the calls a scene or prefab sets in the inspector.
using System;
using System.Collections.Generic;
using System.Reflection;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time; a copy made by Instantiate starts with none, as in Unity. Calls set in the
    // inspector (persistent) are serialized: a copy keeps them with their target mapped to its copy; they run first.
    [Serializable]
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        protected void InvokePersistent()
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray())
                if (p.target) p.target.GetType().GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.GetTypeArray(p.args), null)
                    .Invoke(p.target, BindingFlags.DoNotWrapExceptions, null, p.args, null);
        }
        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { calls.RemoveAll(c => c.Equals(d)); }
        public void RemoveAllListeners() { calls.Clear(); }
        protected Delegate[] Snapshot() => calls.ToArray();
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction d in Snapshot()) d(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { InvokePersistent(); foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }
    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public object[] args;
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => Add(unityEvent, call);
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) => Add(unityEvent, call, argument);

        static void Add(UnityEventBase e, Delegate call, params object[] args)
        {
            e.m_PersistentCalls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, method = call.Method.Name, args = args });
        }
    }
}
