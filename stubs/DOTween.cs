// Stand-in for DOTween (Demigiant): tweens and sequences stepped by UnityEngine.EngineLoop.Tick.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core { public class TweenerCore<T1, T2, TPlugOptions> : Tweener { } }
namespace DG.Tweening.Plugins.Options { public struct VectorOptions { } public struct ColorOptions { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, OutElastic, OutBack, InBack, OutBounce, InOutSine, OutQuint }
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal static readonly List<Tween> Running = new List<Tween>();
        internal object target;
        internal float delay, duration, elapsed, overshoot = 1.70158f;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad; // DOTween's default
        internal bool unscaled, started, killed;
        internal TweenCallback onComplete;

        internal static T Add<T>(T t) where T : Tween
        {
            EngineLoop.Tick -= Update; // (re)subscribe, in case the loop was reset
            EngineLoop.Tick += Update;
            Running.Add(t);
            return t;
        }

        private static void Update(float dt, float unscaledDt)
        {
            foreach (var t in Running.ToArray()) t.Advance(t.unscaled ? unscaledDt : dt);
            Running.RemoveAll(t => t.killed);
        }

        // Returns the time left over once the tween completes, else -1.
        internal float Advance(float dt)
        {
            if (killed) return -1;
            if (Dead()) { killed = true; return -1; }
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0) return -1;
            if (!started) { started = true; Begin(); }
            float left = Run(t);
            if (left < 0) return -1;
            killed = true;
            onComplete?.Invoke();
            return left;
        }

        public void Kill() => killed = true;

        internal virtual bool Dead() => target is UnityEngine.Object o && o == null;
        internal abstract void Begin();
        internal abstract float Run(float t);
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply; // eased 0..1 progress; exactly 0 / 1 set the start / end value

        internal override void Begin() => begin();

        internal override float Run(float t)
        {
            if (loops >= 0 && t >= duration * Math.Max(loops, 1))
            {
                apply(loopType == LoopType.Yoyo && Math.Max(loops, 1) % 2 == 0 ? 0 : 1);
                return t - duration * Math.Max(loops, 1);
            }
            float f = t / duration;
            int i = (int)f;
            f -= i;
            apply(Eval(loopType == LoopType.Yoyo && i % 2 == 1 ? 1 - f : f));
            return -1;
        }

        private float Eval(float t)
        {
            if (t <= 0 || t >= 1) return t;
            float s = overshoot, u = 1 - t;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.OutBack: return 1 + u * u * (s - (s + 1) * u);
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBounce: return Bounce(t);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.OutQuint: return 1 - u * u * u * u * u;
                default: return 1 - u * u;
            }
        }

        private static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        internal static TweenerCore<T, T, O> To<T, O>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tw = new TweenerCore<T, T, O> { target = target, duration = duration };
            T from = default;
            tw.begin = () => from = get();
            tw.apply = k => set(k == 1 ? end : k == 0 ? from : lerp(from, end, k));
            return Add(tw);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<Tween> items = new List<Tween>();
        private int current;
        private float at;

        public Sequence Append(Tween t)
        {
            Running.Remove(t); // nested: stepped by the sequence only
            items.Add(t);
            return this;
        }

        internal override bool Dead() => items.Exists(t => t.Dead());
        internal override void Begin() { }

        // Each item starts (captures its start value) when the sequence reaches it.
        internal override float Run(float t)
        {
            // Loops and ease on a sequence are not applied in this stub: its items run once in
            // order and the sequence completes with the last one. In DOTween, SetLoops and SetEase
            // on a sequence repeat and ease the whole of it.
            float d = t - at;
            at = t;
            for (; current < items.Count; current++)
            {
                d = items[current].Advance(d);
                if (d < 0) return -1;
            }
            return d;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => Tween.Add(new Sequence());
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Tweener.To<Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration, (a, b, k) => a + (b - a) * k);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration) =>
            Tweener.To<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration,
                (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));

        // Kills the running tweens of this target; returns how many.
        public static int DOKill(this Component target)
        {
            // This takes no complete flag, unlike DOTween's DOKill(complete), so tweens killed
            // here never jump to their end values.
            int n = 0;
            foreach (var t in Tween.Running.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(); n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween { t.ease = ease; t.overshoot = overshoot; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
