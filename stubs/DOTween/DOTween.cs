// Replacement for DOTween (namespace DG.Tweening), written from the game's calls: each tween moves
// its target from the value it has when the tween starts to the end value over its duration, driven
// by the UnityEngine stand-in's frame loop, with delay, ease curve, timeScale-independent update,
// start/update/complete callbacks and kill.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Tween() { StandIn.FrameUpdate += UpdateAll; }

        public object target;
        public TweenCallback onStart, onUpdate, onComplete;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool independent, started, killed, completed;
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal Tween(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
            running.Add(this);
        }

        static void UpdateAll()
        {
            // Callbacks run unguarded here: an exception thrown in one ends this pass, so later
            // tweens skip the frame and RemoveAll does not run. DOTween in safe mode catches and
            // logs callback errors instead.
            foreach (var t in running.ToArray()) t.Step(t.independent ? Time.unscaledDeltaTime : Time.deltaTime);
            running.RemoveAll(t => t.killed);
        }

        void Step(float dt)
        {
            if (killed) return;
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                apply = setup();
                onStart?.Invoke();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(Curve(ease, t));
            onUpdate?.Invoke();
            if (t >= 1) Complete();
        }

        void Complete()
        {
            if (completed) return;
            completed = true;
            killed = true;
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) { started = true; apply = setup(); onStart?.Invoke(); }
                apply(1);
                Complete();
            }
            killed = true;
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in running.ToArray())
                if (!t.killed && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static float Curve(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                // The Flash eases and INTERNAL_Custom run linear here. In DOTween the Flash eases
                // blink back and forth, and INTERNAL_Custom follows the custom curve given to
                // SetEase.
                case Ease.Linear: case Ease.Flash: case Ease.InFlash: case Ease.OutFlash: case Ease.InOutFlash: case Ease.INTERNAL_Custom: return t;
                case Ease.Unset: return Curve(Ease.OutQuad, t);
                case Ease.INTERNAL_Zero: return 1;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? Curve(Ease.InCirc, 2 * t) / 2 : 0.5f + Curve(Ease.OutCirc, 2 * t - 1) / 2;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: return 1 - Curve(Ease.InBack, 1 - t);
                case Ease.InOutBack: return t < 0.5f ? Curve(Ease.InBack, 2 * t) / 2 : 0.5f + Curve(Ease.OutBack, 2 * t - 1) / 2;
                case Ease.InElastic: return 1 - Curve(Ease.OutElastic, 1 - t);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic: return t < 0.5f ? Curve(Ease.InElastic, 2 * t) / 2 : 0.5f + Curve(Ease.OutElastic, 2 * t - 1) / 2;
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5 / 2.75) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InBounce: return 1 - Curve(Ease.OutBounce, 1 - t);
                case Ease.InOutBounce: return t < 0.5f ? Curve(Ease.InBounce, 2 * t) / 2 : 0.5f + Curve(Ease.OutBounce, 2 * t - 1) / 2;
            }
            // the power families: Quad 2, Cubic 3, Quart 4, Quint 5, in, out and in-out
            int family = ((int)e - (int)Ease.InQuad) / 3, kind = ((int)e - (int)Ease.InQuad) % 3;
            int p = family + 2;
            if (family < 0 || family > 3) return t;
            if (kind == 0) return (float)Math.Pow(t, p);
            if (kind == 1) return 1 - (float)Math.Pow(1 - t, p);
            return t < 0.5f ? (float)Math.Pow(2 * t, p) / 2 : 1 - (float)Math.Pow(2 - 2 * t, p) / 2;
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> setup) : base(target, duration, setup) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) { return t != null && !t.killed; }
        public static void Kill(this Tween t, bool complete = false) { t.Kill(complete); }
    }

    static class Lerp
    {
        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get(), to = end(from);
                return k => set(Vector3.Lerp(from, to, k));
            });
        }
        internal static Tweener Float(object target, Func<float> get, Action<float> set, float to, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = get();
                return k => set(from + (to - from) * k);
            });
        }
        internal static Tweener Alpha(Graphic g, float to, float duration)
        {
            return Float(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, to, duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp.Vector(target, () => target.position, v => target.position = v, _ => endValue, duration);
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            // All three axes are written each frame, with y and z taken from their values at
            // start, so other movement on them during the tween is undone. DOTween's DOMoveX
            // changes x alone. DOMoveY, DOLocalMoveY and the DOAnchorPos X/Y shortcuts below do
            // the same for their own axes.
            return Lerp.Vector(target, () => target.position, v => target.position = v, f => new Vector3(endValue, f.y, f.z), duration);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Lerp.Vector(target, () => target.position, v => target.position = v, f => new Vector3(f.x, endValue, f.z), duration);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Lerp.Vector(target, () => target.localPosition, v => target.localPosition = v, f => new Vector3(f.x, endValue, f.z), duration);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp.Vector(target, () => target.localScale, v => target.localScale = v, _ => endValue, duration);
        }
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Euler angles are lerped as plain numbers, so going from 350 to 10 turns 340 degrees
            // backwards. DOTween's default RotateMode.Fast takes the shortest way.
            return Lerp.Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, _ => endValue, duration);
        }
        public static int DOKill(this Component target, bool complete = false) { return Tween.KillTarget(target, complete); }
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Lerp.Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }
        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return k => target.color = Color.Lerp(from, endValue, k);
            });
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return Lerp.Vector(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, _ => endValue, duration);
        }
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            // This writes anchoredPosition3D, z included, whereas DOTween tweens the 2D
            // anchoredPosition and leaves z alone.
            return Lerp.Vector(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, f => new Vector3(endValue, f.y, f.z), duration);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Lerp.Vector(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, f => new Vector3(f.x, endValue, f.z), duration);
        }
        public static Tweener DOFade(this Image target, float endValue, float duration) { return Lerp.Alpha(target, endValue, duration); }
        public static Tweener DOFade(this Text target, float endValue, float duration) { return Lerp.Alpha(target, endValue, duration); }
    }
}
