// Stands in for Unity's events (UnityEngine.Events.UnityEvent, UnityAction): real listener lists.
using System;
using System.Collections.Generic;
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time; a copy made by Instantiate starts with none, as in Unity.
    public abstract class UnityEventBase
    {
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
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }
}
