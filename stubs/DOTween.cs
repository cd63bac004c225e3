// Stand-in for DOTween (DG.Tweening), which no registry serves: tweens that move, turn and scale
// transforms over game time in the frame loop, paths in straight segments between their points, eases,
// relative tweens and sequences (Append, Join, Insert, Duration, SetLoops with Restart or Yoyo).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum LoopType { Restart, Yoyo }
    public enum Ease { Linear, OutQuad }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, killed;
        internal Action onComplete;
        public float Duration(bool includeLoops = true) => includeLoops && loops > 1 ? duration * loops : duration;
        public void Kill() => killed = true;

        internal static float Eased(Ease e, float t) => e switch
        {
            Ease.Linear => t,
            _ => 1 - (1 - t) * (1 - t),
        };

        /// <summary>Puts the tween at time t of one loop (0 to duration), forward or back.</summary>
        internal abstract void Goto(float t);
        internal virtual void Begin() { }

        /// <summary>Advances by dt; true once every loop is done.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return true;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            // A loop count of -1, which is endless in DOTween, plays only once here.
            int total = Math.Max(1, loops);
            float span = duration <= 0 ? 0 : duration;
            int loop = span == 0 ? total : (int)(elapsed / span);
            bool done = loop >= total;
            if (done) loop = total - 1;
            float t = done ? span : elapsed - loop * span;
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            Goto(back ? span - t : t);
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    public class Tweener : Tween
    {
        readonly Action<float> apply;
        readonly Action<bool> capture;
        internal Tweener(float duration, Action<bool> capture, Action<float> apply) { this.duration = duration; this.capture = capture; this.apply = apply; }
        internal override void Begin() => capture(relative);
        internal override void Goto(float t) => apply(Eased(ease, duration <= 0 ? 1 : Mathf.Clamp01(t / duration)));
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        float lastStart;
        internal Sequence() { ease = Ease.Linear; }
        public Sequence Append(Tween t) { Adopt(t); lastStart = duration; items.Add((duration, t)); duration += t.Duration(); return this; }
        public Sequence Join(Tween t) { Adopt(t); items.Add((lastStart, t)); duration = Math.Max(duration, lastStart + t.Duration()); return this; }
        /// <summary>
        /// Insert leaves lastStart as it was, so a later Join lines up with the last Append here;
        /// DOTween joins it to the inserted tween instead.
        /// </summary>
        public Sequence Insert(float atPosition, Tween t) { Adopt(t); items.Add((atPosition, t)); duration = Math.Max(duration, atPosition + t.Duration()); return this; }
        static void Adopt(Tween t) => DOTween.running.Remove(t);
        /// <summary>
        /// The sequence's own ease is never applied to t here, so SetEase on a Sequence has no
        /// effect, unlike DOTween, which eases the whole timeline.
        /// </summary>
        internal override void Goto(float t)
        {
            foreach (var (at, tween) in items.OrderBy(i => i.at))
            {
                if (t < at && !tween.started) continue;
                if (!tween.started) { tween.started = true; tween.Begin(); }
                float local = Mathf.Clamp(t - at, 0, tween.Duration());
                float span = tween.duration;
                int loop = span <= 0 ? 0 : Math.Min(tween.loops - 1, (int)(local / span));
                float inLoop = local - loop * span;
                tween.Goto(tween.loopType == LoopType.Yoyo && loop % 2 == 1 ? span - inLoop : inLoop);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static DOTween() { Engine.AfterUpdate += Tick; }
        static void Tick(float dt)
        {
            foreach (var t in running.ToList()) if (t.Advance(dt)) running.Remove(t);
        }
        /// <summary>Clears every tween, and hooks the tweens into the new frame loop.</summary>
        public static void KillAll()
        {
            running.Clear();
            Engine.AfterUpdate -= Tick;
            Engine.AfterUpdate += Tick;
        }
        public static Sequence Sequence() { var s = new Sequence(); running.Add(s); return s; }
        internal static Tweener Play(float duration, Action<bool> capture, Action<float> apply)
        {
            var t = new Tweener(duration, capture, apply);
            running.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(float duration, Func<float> get, Action<float> set, float end)
        {
            float from = 0, to = end;
            return DOTween.Play(duration, relative => { from = get(); to = relative ? from + end : end; }, k => set(from + (to - from) * k));
        }
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            Float(duration, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Float(duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            Float(duration, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            // Euler angles are interpolated as plain numbers, so turning from 350 to 10 goes back
            // through 340 degrees here; DOTween's default RotateMode.Fast takes the short way of
            // 20 degrees.
            Vector3 from = Vector3.zero, to = endValue;
            return DOTween.Play(duration, relative => { from = t.eulerAngles; to = relative ? from + endValue : endValue; },
                k => t.rotation = Quaternion.Euler(Vector3.LerpUnclamped(from, to, k)));
        }
        /// <summary>Moves along the points in local space, from where the transform is, in straight segments.</summary>
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are ignored: CatmullRom still moves in straight
            // segments here, whereas DOTween curves through the points for it.
            var points = new List<Vector3>();
            return DOTween.Play(duration, relative =>
            {
                points.Clear();
                points.Add(t.localPosition);
                points.AddRange(relative ? path.Select(p => t.localPosition + p) : path);
            }, k =>
            {
                float[] lengths = points.Zip(points.Skip(1), (a, b) => (b - a).magnitude).ToArray();
                float total = lengths.Sum(), d = k * total;
                for (int i = 0; i < lengths.Length; i++)
                {
                    if (d <= lengths[i] || i == lengths.Length - 1)
                    {
                        t.localPosition = Vector3.LerpUnclamped(points[i], points[i + 1], lengths[i] == 0 ? 1 : d / lengths[i]);
                        return;
                    }
                    d -= lengths[i];
                }
            });
        }
    }
}
