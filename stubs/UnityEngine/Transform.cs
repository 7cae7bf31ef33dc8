// Stands in for Unity's UnityEngine.Transform and RectTransform: a real hierarchy and local/world position,
// rotation and scale (world = the parents' chain). Every GameObject gets a RectTransform, so UI code's casts hold;
// a RectTransform's anchored position is its local position (anchors and pivot at the parent's centre).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal List<Transform> m_children = new List<Transform>();
        Vector3 m_pos;
        Quaternion m_rot = Quaternion.identity;
        Vector3 m_scale = Vector3.one;

        internal virtual void CopyLocal(Transform s) { m_pos = s.m_pos; m_rot = s.m_rot; m_scale = s.m_scale; }

        public Vector3 localPosition { get => m_pos; set => m_pos = value; }
        public Quaternion localRotation { get => m_rot; set => m_rot = value; }
        public Vector3 localScale { get => m_scale; set => m_scale = value; }
        public Vector3 localEulerAngles { get => m_rot.eulerAngles; set => m_rot = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_pos : m_parent.ToWorld(m_pos);
            set => m_pos = m_parent == null ? value : m_parent.ToLocal(value);
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_rot : m_parent.rotation * m_rot;
            set => m_rot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        Vector3 ToWorld(Vector3 p)
        {
            p = m_pos + m_rot * Vector3.Scale(m_scale, p);
            return m_parent == null ? p : m_parent.ToWorld(p);
        }
        Vector3 ToLocal(Vector3 p)
        {
            if (m_parent != null) p = m_parent.ToLocal(p);
            p = Quaternion.Inverse(m_rot) * (p - m_pos);
            return new Vector3(Div(p.x, m_scale.x), Div(p.y, m_scale.y), Div(p.z, m_scale.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : rotation * translation;
        public void Rotate(Vector3 eulers) => m_rot = m_rot * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_rot = m_rot * q; else rotation = q * rotation;
        }
        // The old Unity call: the angle is in radians.
        public void RotateAroundLocal(Vector3 axis, float angle) => m_rot = m_rot * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        public Transform parent { get => m_parent; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(m_children).GetEnumerator();
        /// <summary>
        /// This stub gives 0 for a root transform, while Unity gives its index among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            // This stub leaves a root transform where it is, while Unity reorders it among the
            // scene's root objects.
            if (m_parent == null) return;
            var l = m_parent.m_children;
            l.Remove(this);
            l.Insert(Math.Clamp(index, 0, l.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Reparent(parent, worldPositionStays);
            MonoBehaviour.Refresh(gameObject);
        }
        internal void Reparent(Transform p, bool worldPositionStays)
        {
            if (!p) p = null;
            if (ReferenceEquals(p, m_parent)) return;
            var wp = position; var wr = rotation; var ws = lossyScale;
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            if (!worldPositionStays) return;
            position = wp; rotation = wr;
            m_scale = p == null ? ws : new Vector3(Div(ws.x, p.lossyScale.x), Div(ws.y, p.lossyScale.y), Div(ws.z, p.lossyScale.z));
        }

        // A child by path ("a/b"), inactive ones too; a missing part of the path is made as blank placeholder children.
        public Transform Find(string n) => FindPath(n, true);
        /// <summary>
        /// Unity's Transform.Find returns null for a missing child, while this stub creates the
        /// missing children as placeholders.
        /// </summary>
        internal Transform FindPath(string path, bool make)
        {
            var t = this;
            foreach (var seg in path.Split('/'))
            {
                var n = t.m_children.Find(c => c.name == seg);
                if (n == null)
                {
                    if (!make) return null;
                    var g = new GameObject(seg) { m_placeholder = true, layer = t.gameObject.layer };
                    g.transform.Reparent(t, false);
                    n = g.transform;
                }
                t = n;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, offsetMin, offsetMax;
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyLocal(Transform s)
        {
            base.CopyLocal(s);
            if (s is RectTransform r) { sizeDelta = r.sizeDelta; offsetMin = r.offsetMin; offsetMax = r.offsetMax; }
        }
    }
}
