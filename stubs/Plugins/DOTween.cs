// Stand-in for DOTween (DG.Tweening): DOLocalMove, DOAnchorPos and DOScale tween over the
// engine's frames with the chosen ease, then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack }

    public delegate void TweenCallback();

    /// <summary>
    /// Every tween starts when it is constructed and advances only when the host raises
    /// PlayerHost.Tweens, by Time.deltaTime per Tick; unlike DOTween, there is no delay, loop,
    /// pause or Kill.
    /// </summary>
    public class Tween
    {
        static readonly List<Tween> active = new List<Tween>();
        static bool hooked;
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration; this.apply = apply;
            if (!hooked) { hooked = true; PlayerHost.Tweens += Tick; }
            active.Add(this);
        }
        static void Tick()
        {
            foreach (var t in active.ToArray())
            {
                t.elapsed += Time.deltaTime;
                float p = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(Evaluate(t.ease, p));
                if (p >= 1) { active.Remove(t); if (t.onComplete != null) t.onComplete(); }
            }
        }
        internal static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - (-2 * t + 2) * (-2 * t + 2) * (-2 * t + 2) / 2;
                case Ease.InBack: return (s + 1) * t * t * t - s * t * t;
                case Ease.OutBack: return 1 + (s + 1) * (t - 1) * (t - 1) * (t - 1) + s * (t - 1) * (t - 1);
                case Ease.InOutBack: return t < 0.5f ? t * t * ((s * 1.525f + 1) * 2 * t - s * 1.525f) * 2 : ((2 * t - 2) * (2 * t - 2) * ((s * 1.525f + 1) * (t * 2 - 2) + s * 1.525f) + 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }
    public class Tweener : Tween { internal Tweener(float duration, Action<float> apply) : base(duration, apply) { } }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localPosition;
            return new Tweener(duration, p => target.localPosition = from + (endValue - from) * p);
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localScale;
            return new Tweener(duration, p => target.localScale = from + (endValue - from) * p);
        }
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            var from = target.anchoredPosition;
            return new Tweener(duration, p => target.anchoredPosition = from + (endValue - from) * p);
        }
    }
}
