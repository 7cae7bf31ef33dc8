// Stands in for Unity's events (UnityEngine.Events.UnityEvent, UnityAction): real listener lists, and the listeners
// set in the inspector (persistent calls).
using System;
using System.Collections.Generic;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A listener set in the inspector: a public method, by name, of a target object, with its argument if it takes one.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    // Listeners added at run time; a copy made by Instantiate starts with none, as in Unity. The persistent calls are
    // serialized: a copy has them, aimed at its own copy of a target inside the copied object.
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public void AddPersistentListener(Object target, string method, object argument = null)
            => m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });
        protected void InvokePersistent()
        {
            foreach (var p in m_PersistentCalls.ToArray())
                if (p.target) p.target.GetType().GetMethod(p.method).Invoke(p.target, p.argument == null ? null : new[] { p.argument });
        }
        protected readonly List<Delegate> calls = new List<Delegate>();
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
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }
}
