// Stands in for Unity's UnityEngine.GameObject: components, activation, tags, and Find, which gives a blank
// placeholder object (made once) for a name no active object has. On a placeholder, GetComponent of an engine
// type (a component type of this stand-in assembly) adds a blank one; the game's own scripts are never made up.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> s_all = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> s_placeholders = new Dictionary<string, GameObject>();
        internal readonly List<Component> m_comps = new List<Component>();
        internal bool m_active = true, m_asset, m_dontDestroy, m_placeholder, m_dying;
        readonly Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Attach(m_transform = new RectTransform());
            s_all.Add(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_transform.m_parent is null || m_transform.m_parent.gameObject.activeInHierarchy);
        // In the scene, not part of a Resources asset.
        internal bool IsLive => !m_transform.root.gameObject.m_asset;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            MonoBehaviour.Refresh(this);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_comps) if (type.IsInstanceOfType(c)) return c;
            return Blank(type) ? AddComponent(type) : null;
        }
        public T[] GetComponents<T>() => m_comps.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();
        bool Blank(Type t) => m_placeholder && t.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract;

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, l);
            return (T)(object)(l.Count > 0 ? l[0] : Blank(typeof(T)) ? AddComponent(typeof(T)) : null);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<Component>();
            Collect(typeof(T), includeInactive, l);
            return l.ConvertAll(c => (T)(object)c).ToArray();
        }
        void Collect(Type type, bool inactive, List<Component> l)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in m_comps) if (type.IsInstanceOfType(c)) l.Add(c);
            foreach (var t in m_transform.m_children) t.gameObject.Collect(type, inactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = m_transform; t != null; t = t.m_parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (var c in t.gameObject.m_comps) if (c is T r) return r;
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (var a in type.GetCustomAttributes<RequireComponent>(true))
                if (!a.m_type.IsAbstract && !m_comps.Exists(c => a.m_type.IsInstanceOfType(c))) AddComponent(a.m_type);
            var k = (Component)Activator.CreateInstance(type, true);
            Attach(k);
            (k as MonoBehaviour)?.UpdateState();
            return k;
        }
        internal void Attach(Component c)
        {
            c.m_go = this;
            m_comps.Add(c);
            if (c is MonoBehaviour mb) MonoBehaviour.s_all.Add(mb);
        }

        // Active objects of the scene by name, or by path ("a/b/c"; "/a" for a root). A name no active object has
        // gives a blank placeholder (a path: the missing part of it), kept and given again for the same name.
        public static GameObject Find(string name)
        {
            var segs = name.TrimStart('/').Split('/');
            bool rootOnly = name.StartsWith("/");
            string rest = string.Join("/", segs, 1, segs.Length - 1);
            GameObject first = null;
            foreach (var g in s_all.ToArray())
            {
                if (g.m_destroyed || g.name != segs[0] || !g.IsLive || !g.activeInHierarchy || rootOnly && g.m_transform.m_parent != null) continue;
                if (segs.Length == 1) return g;
                first = first ?? g;
                var t = g.m_transform.FindPath(rest, false);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            if (s_placeholders.TryGetValue(name, out var p) && p) return p;
            if (first is null) first = new GameObject(segs[0]) { m_placeholder = true };
            return s_placeholders[name] = segs.Length == 1 ? first : first.m_transform.FindPath(rest, true).gameObject;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var g in s_all) if (!g.m_destroyed && g.tag == tag && g.IsLive && g.activeInHierarchy) return g;
            return null;
        }

        // Destroys this object and its children now: OnDisable/OnDestroy as Unity calls them, then Unity's null.
        internal void Kill(bool detach)
        {
            if (m_dying) return;
            m_dying = true;
            if (detach && m_transform.m_parent != null) { m_transform.m_parent.m_children.Remove(m_transform); m_transform.m_parent = null; }
            foreach (var c in m_comps.ToArray()) (c as MonoBehaviour)?.Teardown();
            foreach (var t in m_transform.m_children.ToArray()) t.gameObject.Kill(false);
            foreach (var c in m_comps) c.m_destroyed = true;
            m_destroyed = true;
            s_all.Remove(this);
        }
    }
}
