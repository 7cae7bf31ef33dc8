// Stands in for DOTween (DG.Tweening): a tween takes its target from the value it has when the tween starts
// to the end value, linearly, over its duration on the frame loop (EngineLoop.OnFrame, Time.deltaTime), then
// calls OnComplete; a Sequence runs its tweens one after another, then its OnComplete. A tween whose target
// is destroyed is dropped without its callback.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal TweenCallback onComplete;
        internal bool killed;
        /// <summary>
        /// Stored by SetEase but never read in this stub, so every tween moves linearly. DOTween
        /// shapes a tween's progress with this curve.
        /// </summary>
        internal Ease ease = Ease.OutQuad;
        // Advances by dt: the time left over once it has ended, or -1 while it runs (or when killed).
        internal abstract float Step(float dt);
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        internal Tweener(object target, float duration, Func<Action<float>> begin) { this.target = target; this.duration = duration; this.begin = begin; DOTween.Add(this); }

        internal override float Step(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return -1; }
            if (apply == null) apply = begin();
            elapsed += dt;
            float p = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            apply(p);
            if (p < 1f) return -1;
            if (onComplete != null) onComplete();
            return elapsed - duration;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        int current;
        public Sequence Append(Tween t) { DOTween.active.Remove(t); items.Add(t); return this; }

        internal override float Step(float dt)
        {
            for (; current < items.Count; current++)
            {
                float left = items[current].Step(dt);
                if (items[current].killed) { killed = true; return -1; }
                if (left < 0) return -1;
                dt = left;
            }
            if (onComplete != null) onComplete();
            return dt;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static void Add(Tween t)
        {
            EngineLoop.OnFrame -= Update;
            EngineLoop.OnFrame += Update;
            active.Add(t);
        }

        static void Update()
        {
            foreach (var t in active.ToArray())
                if (active.Contains(t))
                    try { if (t.Step(Time.deltaTime) >= 0 || t.killed) active.Remove(t); }
                    catch (Exception e) { active.Remove(t); Debug.LogException(e); }
        }

        public static Sequence Sequence() { var s = new Sequence(); Add(s); return s; }

        // Sends the target's tweens to their end at once, with their OnComplete.
        public static int Complete(object target, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in active.ToArray())
                if (ReferenceEquals(t.target, target) && active.Remove(t)) { t.Step(float.MaxValue); n++; }
            return n;
        }

        public static void Clear(bool destroy = false) { active.Clear(); }
    }

    public static class DOVirtual
    {
        // A tween of nothing: calls back once its delay has passed.
        public static Tween DelayedCall(float delay, TweenCallback callback) { return new Tweener(null, delay, () => p => { }).OnComplete(callback); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored in this stub and in the other move shortcuts. DOTween rounds the
        /// moved values to whole numbers when it is set.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { var s = target.position; return p => target.position = Vector3.Lerp(s, endValue, p); });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { var s = target.localPosition; return p => target.localPosition = Vector3.Lerp(s, endValue, p); });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { float s = target.localPosition.x; return p => { var v = target.localPosition; v.x = Mathf.Lerp(s, endValue, p); target.localPosition = v; }; });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { float s = target.localPosition.y; return p => { var v = target.localPosition; v.y = Mathf.Lerp(s, endValue, p); target.localPosition = v; }; });
        }

        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { float done = 0; return p => { target.position += byValue * (p - done); done = p; }; });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () => { var s = target.localScale; return p => target.localScale = Vector3.Lerp(s, endValue, p); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(Vector3.one * endValue, duration); }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored in this stub. Slerp always takes the shortest turn, as
            // RotateMode.Fast does in DOTween, so the other modes never turn past 360 degrees or
            // around local axes.
            return new Tweener(target, duration, () => { var s = target.rotation; var e = Quaternion.Euler(endValue); return p => target.rotation = Quaternion.Slerp(s, e, p); });
        }

        // Moves along the path's points (from where the target is) at an even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode and resolution are not read in this stub, so a CatmullRom path
            // still runs along straight segments, where DOTween curves through the points.
            return new Tweener(target, duration, () =>
            {
                var pts = new List<Vector3> { target.position };
                pts.AddRange(path);
                float total = 0;
                for (int i = 1; i < pts.Count; i++) total += Vector3.Distance(pts[i - 1], pts[i]);
                return p =>
                {
                    float d = p * total;
                    for (int i = 1; i < pts.Count; i++)
                    {
                        float seg = Vector3.Distance(pts[i - 1], pts[i]);
                        if (d <= seg || i == pts.Count - 1) { target.position = Vector3.Lerp(pts[i - 1], pts[i], seg > 0 ? d / seg : 1); return; }
                        d -= seg;
                    }
                };
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { var s = target.anchoredPosition; return p => target.anchoredPosition = Vector2.Lerp(s, endValue, p); });
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () => { var s = target.anchoredPosition3D; return p => target.anchoredPosition3D = Vector3.Lerp(s, endValue, p); });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () => { float s = target.color.a; return p => { var c = target.color; c.a = Mathf.Lerp(s, endValue, p); target.color = c; }; });
        }

        // Writes the text out a character at a time.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            // richTextEnabled is not read in this stub, so rich-text tags count as characters and
            // can show half-written, whereas DOTween writes a tag out whole.
            return new Tweener(target, duration, () => p => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * p)));
        }
    }
}
