// Stands in for Unity's UnityEngine.Object: identity, Unity's null rule for destroyed objects,
// Instantiate (a copy made the way Unity's serializer copies), Destroy/DestroyImmediate, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name { get => m_name; set => m_name = value; }
        public int GetInstanceID() => m_id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null and is false, as in Unity.
        static bool Dead(Object o) => o is null || o.m_destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public static Object Instantiate(Object original) => Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        public static void Destroy(Object obj, float t = 0f)
        {
            if (!Dead(obj)) s_destroyQueue.Add((obj, Time.s_time + t));
        }
        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        /// <summary>
        /// Unity's DontDestroyOnLoad only takes root GameObjects or their components and warns for
        /// any other; this stub instead marks the root of whatever object it is given.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (!Dead(go)) go.transform.root.gameObject.m_dontDestroy = true;
        }

        // Only objects of the scene (not assets) on active GameObjects, as in Unity.
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (var g in GameObject.s_all.ToArray())
            {
                if (g.m_destroyed || !g.IsLive || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) r.Add(g);
                foreach (var c in g.m_comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
        public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }

        internal static readonly List<(Object obj, double at)> s_destroyQueue = new List<(Object, double)>();

        internal static void RunDestroyQueue()
        {
            var due = s_destroyQueue.FindAll(e => e.at <= Time.s_time + 1e-6);
            s_destroyQueue.RemoveAll(e => e.at <= Time.s_time + 1e-6);
            foreach (var e in due) DestroyNow(e.obj);
        }

        internal static void DestroyNow(Object o)
        {
            if (Dead(o)) return;
            // This stub skips a Transform component silently, while Unity refuses to destroy a
            // Transform and logs an error.
            if (o is GameObject g) g.Kill(true);
            else if (o is Component c) { if (!(c is Transform)) c.Remove(); }
            else o.m_destroyed = true;
        }

        // Instantiate: a GameObject (or a component's GameObject) is copied with its children and components.
        // Each component is made new (its constructor runs) and gets the fields Unity would serialize: for the
        // game's scripts public and [SerializeField] fields, for engine/library stand-ins every field; readonly,
        // [NonSerialized] and delegate fields keep what the constructor gave. Arrays and lists are copied, [Serializable]
        // classes deeply, and a reference to an object or component inside the copied hierarchy points to its copy.
        // Any other Object (an asset) is copied member by member.
        static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                var o = (Object)original.MemberwiseClone();
                o.m_id = ++s_nextId;
                o.m_name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var go = CloneTree(srcGo, map, pairs);
            go.name = srcGo.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
            if (pos.HasValue) go.transform.position = pos.Value;
            if (rot.HasValue) go.transform.rotation = rot.Value;
            MonoBehaviour.Refresh(go);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag; go.layer = src.layer; go.m_active = src.m_active; go.m_placeholder = src.m_placeholder;
            go.transform.CopyLocal(src.transform);
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.m_comps)
            {
                if (c is Transform) continue;
                Component k;
                try { k = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch { k = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType()); }
                go.Attach(k);
                if (k is Behaviour b) b.m_enabled = ((Behaviour)c).m_enabled;
                map[c] = k; pairs.Add((c, k));
            }
            foreach (var t in src.transform.m_children) CloneTree(t.gameObject, map, pairs).transform.Reparent(go.transform, false);
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly && src is Component;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (CopyValue(f.GetValue(src), map, depth, out var v)) f.SetValue(dst, v);
                }
            }
        }

        static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, out object r)
        {
            r = v;
            if (v is null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out var n)) r = n; return true; }
            if (v is Delegate || depth > 8) return false;
            var type = v.GetType();
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) if (CopyValue(a.GetValue(i), map, depth + 1, out var e)) na.SetValue(e, i);
                r = na; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1, out var ne) ? ne : e);
                r = nl; return true;
            }
            if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.Assembly == typeof(object).Assembly) return false;
            try { r = Activator.CreateInstance(type, true); } catch { r = RuntimeHelpers.GetUninitializedObject(type); }
            CopyFields(v, r, map, depth + 1);
            return true;
        }
    }
}
