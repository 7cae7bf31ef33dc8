// Stands in for Unity's physics queries and colliders (UnityEngine.Physics, Collider, RaycastHit, LayerMask).
// Queries test the enabled colliders of active objects by their shapes (no simulation).
using System;
using System.Collections.Generic;
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
    }

    /// <summary>
    /// This stub's Collision is empty, while Unity's carries the contact points, the relative
    /// velocity and the other collider.
    /// </summary>
    public class Collision { }

    // A collider is a box (centre, rotation, half extents) grown by a radius: a plain Collider is a unit cube
    // on its transform, a sphere has no box, a capsule a box of one axis.
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        protected Vector3 Scale { get { var s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal virtual void Shape(out Vector3 c, out Vector3 half, out float r) { c = transform.position; half = Scale * 0.5f; r = 0; }
        protected Vector3 World(Vector3 center) => transform.position + transform.rotation * Vector3.Scale(center, Scale);
        internal float Distance(Vector3 p, float grow)
        {
            Shape(out var c, out var h, out var r);
            var l = Quaternion.Inverse(transform.rotation) * (p - c);
            var q = new Vector3(Math.Abs(l.x) - h.x, Math.Abs(l.y) - h.y, Math.Abs(l.z) - h.z);
            var o = new Vector3(Math.Max(q.x, 0), Math.Max(q.y, 0), Math.Max(q.z, 0));
            return o.magnitude + Math.Min(Math.Max(q.x, Math.Max(q.y, q.z)), 0) - r - grow;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void Shape(out Vector3 c, out Vector3 half, out float r) { c = World(center); half = Vector3.Scale(size, Scale) * 0.5f; r = 0; }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f;
        internal override void Shape(out Vector3 c, out Vector3 half, out float r) { var s = Scale; c = World(center); half = Vector3.zero; r = radius * Math.Max(s.x, Math.Max(s.y, s.z)); }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center; public float radius = 0.5f, height = 2; public int direction = 1;
        internal override void Shape(out Vector3 c, out Vector3 half, out float r)
        {
            var s = Scale; c = World(center); half = Vector3.zero;
            r = radius * Math.Max(s[(direction + 1) % 3], s[(direction + 2) % 3]);
            half[direction] = Math.Max(0, height * s[direction] / 2 - r);
        }
    }

    public static class Physics
    {
        static List<Collider> Live(int mask)
        {
            var l = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c && c.enabled && c.gameObject.activeInHierarchy && (mask & (1 << c.gameObject.layer)) != 0) l.Add(c);
            return l;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(ray, 0, out hitInfo, maxDistance, layerMask);
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
            => Cast(ray, radius, out hitInfo, maxDistance, layerMask);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
            => Live(layerMask).FindAll(c => c.Distance(position, radius) <= 0).ToArray();

        // Marches the ray by each collider's distance; a collider the cast starts in is not hit, as in Unity.
        static bool Cast(Ray ray, float grow, out RaycastHit hit, float max, int mask)
        {
            hit = default; bool found = false;
            foreach (var c in Live(mask))
            {
                if (c.Distance(ray.origin, grow) <= 0) continue;
                float t = 0, lim = found ? hit.distance : max;
                for (int i = 0; i < 256 && t <= lim; i++)
                {
                    float d = c.Distance(ray.GetPoint(t), grow);
                    if (d < 1e-4f)
                    {
                        var p = ray.GetPoint(t); const float e = 1e-3f;
                        var n = new Vector3(c.Distance(p + Vector3.right * e, grow) - c.Distance(p - Vector3.right * e, grow),
                            c.Distance(p + Vector3.up * e, grow) - c.Distance(p - Vector3.up * e, grow),
                            c.Distance(p + Vector3.forward * e, grow) - c.Distance(p - Vector3.forward * e, grow)).normalized;
                        hit = new RaycastHit { point = p - n * grow, normal = n, distance = t, collider = c };
                        found = true; break;
                    }
                    t += d;
                }
            }
            return found;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// The layer names are a fixed list in this stub, while Unity reads them from the project's
        /// layer settings; in both, an unknown name gives -1.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
            "Enemy", "Police", "People", "Debris", "Empty", "Crate", "Sand", "Floor", "RPG", "PlayerCover" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }
}
