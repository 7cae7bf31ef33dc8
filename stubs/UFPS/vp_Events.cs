// Stands in for UFPS's event system (global namespace: vp_GlobalEvent, vp_GlobalEventReturn, vp_TargetEvent,
// vp_TargetEventOptions, the vp_GlobalCallback delegates): publish/subscribe by event name, or by exact target
// object and name; several receivers to a name; each signature its own table.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public delegate void vp_GlobalCallback();
public delegate void vp_GlobalCallback<T>(T arg1);
public delegate void vp_GlobalCallback<T, U>(T arg1, U arg2);
public delegate void vp_GlobalCallback<T, U, V>(T arg1, U arg2, V arg3);
public delegate R vp_GlobalCallbackReturn<R>();
public delegate R vp_GlobalCallbackReturn<T, R>(T arg1);

[Flags]
public enum vp_TargetEventOptions { Default = 0, DontRequireReceiver = 1 }

internal static class vp_Table<D> where D : Delegate
{
    sealed class Ref : IEqualityComparer<(object, string)>
    {
        public bool Equals((object, string) a, (object, string) b) { return ReferenceEquals(a.Item1, b.Item1) && a.Item2 == b.Item2; }
        public int GetHashCode((object, string) k) { return RuntimeHelpers.GetHashCode(k.Item1) * 31 + (k.Item2 ?? "").GetHashCode(); }
    }
    static readonly Dictionary<(object, string), List<D>> table = new Dictionary<(object, string), List<D>>(new Ref());
    static vp_Table() { UnityEngine.EngineLoop.s_onReset.Add(() => table.Clear()); }

    public static void Add(object target, string name, D d)
    {
        if (!table.TryGetValue((target, name), out var l)) table[(target, name)] = l = new List<D>();
        l.Add(d);
    }
    public static void Remove(object target, string name, D d) { if (table.TryGetValue((target, name), out var l)) l.Remove(d); }
    public static D[] Get(object target, string name) { return table.TryGetValue((target, name), out var l) ? l.ToArray() : new D[0]; }
}

public static class vp_GlobalEvent
{
    public static void Register(string name, vp_GlobalCallback callback) { vp_Table<vp_GlobalCallback>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallback callback) { vp_Table<vp_GlobalCallback>.Remove(null, name, callback); }
    public static void Send(string name) { foreach (var c in vp_Table<vp_GlobalCallback>.Get(null, name)) c(); }
}
public static class vp_GlobalEvent<T>
{
    public static void Register(string name, vp_GlobalCallback<T> callback) { vp_Table<vp_GlobalCallback<T>>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T> callback) { vp_Table<vp_GlobalCallback<T>>.Remove(null, name, callback); }
    public static void Send(string name, T arg1) { foreach (var c in vp_Table<vp_GlobalCallback<T>>.Get(null, name)) c(arg1); }
}
public static class vp_GlobalEvent<T, U>
{
    public static void Register(string name, vp_GlobalCallback<T, U> callback) { vp_Table<vp_GlobalCallback<T, U>>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T, U> callback) { vp_Table<vp_GlobalCallback<T, U>>.Remove(null, name, callback); }
    public static void Send(string name, T arg1, U arg2) { foreach (var c in vp_Table<vp_GlobalCallback<T, U>>.Get(null, name)) c(arg1, arg2); }
}
public static class vp_GlobalEvent<T, U, V>
{
    public static void Register(string name, vp_GlobalCallback<T, U, V> callback) { vp_Table<vp_GlobalCallback<T, U, V>>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallback<T, U, V> callback) { vp_Table<vp_GlobalCallback<T, U, V>>.Remove(null, name, callback); }
    public static void Send(string name, T arg1, U arg2, V arg3) { foreach (var c in vp_Table<vp_GlobalCallback<T, U, V>>.Get(null, name)) c(arg1, arg2, arg3); }
}

// Send gives back the (last) receiver's return value, or default with no receiver.
public static class vp_GlobalEventReturn<R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<R> callback) { vp_Table<vp_GlobalCallbackReturn<R>>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallbackReturn<R> callback) { vp_Table<vp_GlobalCallbackReturn<R>>.Remove(null, name, callback); }
    public static R Send(string name) { R r = default(R); foreach (var c in vp_Table<vp_GlobalCallbackReturn<R>>.Get(null, name)) r = c(); return r; }
}
public static class vp_GlobalEventReturn<T, R>
{
    public static void Register(string name, vp_GlobalCallbackReturn<T, R> callback) { vp_Table<vp_GlobalCallbackReturn<T, R>>.Add(null, name, callback); }
    public static void Unregister(string name, vp_GlobalCallbackReturn<T, R> callback) { vp_Table<vp_GlobalCallbackReturn<T, R>>.Remove(null, name, callback); }
    public static R Send(string name, T arg1) { R r = default(R); foreach (var c in vp_Table<vp_GlobalCallbackReturn<T, R>>.Get(null, name)) r = c(arg1); return r; }
}
// Keyed on the exact target object (a Transform and its GameObject are different targets).
public static class vp_TargetEvent
{
    public static void Register(object target, string name, Action callback) { vp_Table<Action>.Add(target, name, callback); }
    public static void Unregister(object target, string name, Action callback) { vp_Table<Action>.Remove(target, name, callback); }
    /// <summary>
    /// The options are ignored here and in the overloads below: a send with no receiver does
    /// nothing, where UFPS reports an error unless DontRequireReceiver is set.
    /// </summary>
    public static void Send(object target, string name, vp_TargetEventOptions options = vp_TargetEventOptions.Default) { foreach (var c in vp_Table<Action>.Get(target, name)) c(); }
}
public static class vp_TargetEvent<T>
{
    public static void Register(object target, string name, Action<T> callback) { vp_Table<Action<T>>.Add(target, name, callback); }
    public static void Unregister(object target, string name, Action<T> callback) { vp_Table<Action<T>>.Remove(target, name, callback); }
    public static void Send(object target, string name, T arg1, vp_TargetEventOptions options = vp_TargetEventOptions.Default) { foreach (var c in vp_Table<Action<T>>.Get(target, name)) c(arg1); }
}
public static class vp_TargetEvent<T, U>
{
    public static void Register(object target, string name, Action<T, U> callback) { vp_Table<Action<T, U>>.Add(target, name, callback); }
    public static void Unregister(object target, string name, Action<T, U> callback) { vp_Table<Action<T, U>>.Remove(target, name, callback); }
    public static void Send(object target, string name, T arg1, U arg2, vp_TargetEventOptions options = vp_TargetEventOptions.Default) { foreach (var c in vp_Table<Action<T, U>>.Get(target, name)) c(arg1, arg2); }
}
public static class vp_TargetEvent<T, U, V>
{
    public static void Register(object target, string name, Action<T, U, V> callback) { vp_Table<Action<T, U, V>>.Add(target, name, callback); }
    public static void Unregister(object target, string name, Action<T, U, V> callback) { vp_Table<Action<T, U, V>>.Remove(target, name, callback); }
    public static void Send(object target, string name, T arg1, U arg2, V arg3, vp_TargetEventOptions options = vp_TargetEventOptions.Default) { foreach (var c in vp_Table<Action<T, U, V>>.Get(target, name)) c(arg1, arg2, arg3); }
}
