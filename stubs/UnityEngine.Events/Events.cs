// Stands in for Unity's events (UnityEngine.Events.UnityEvent, UnityAction): real listener lists.
using System;
using System.Collections.Generic;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time; a copy made by Instantiate starts with none, as in Unity. Those the inspector sets
    // (persistent: the host's tables add them) are called first and stay through RemoveListener and RemoveAllListeners.
    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>(), persistent = new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) calls.Add(d); }
        protected void Remove(Delegate d) { calls.RemoveAll(c => c.Equals(d)); }
        public void RemoveAllListeners() { calls.Clear(); }
        protected Delegate[] Snapshot() { var all = new List<Delegate>(persistent); all.AddRange(calls); return all.ToArray(); }
    }
    public class UnityEvent : UnityEventBase
    {
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }
}
