// Stand-in for DOTween: the tweens that the scripts make, stepped by the host's DOTween.ManualUpdate.
// A tween reads its start value when its delay ends; tweens on one target run side by side.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutBack, OutQuad, InQuad, OutBounce }

    public enum RotateMode { FastBeyond360 }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        readonly float duration;
        readonly Func<Action<float>> begin;
        readonly Action complete;
        Action<float> apply;
        Func<float, float> ease = Eases(Ease.OutQuad);
        float delay, elapsed;
        int loops = 1;

        /// <summary>begin reads the start values and gives what sets the value at an eased progress.</summary>
        internal Tween(float duration, Func<Action<float>> begin, Action complete = null)
        {
            this.duration = duration;
            this.begin = begin;
            this.complete = complete;
            all.Add(this);
        }

        public Tween SetEase(Ease ease) { this.ease = Eases(ease); return this; }
        public Tween SetEase(AnimationCurve curve) { ease = curve.Evaluate; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetLoops(int loops) { this.loops = loops; return this; }

        /// <summary>Moves the tween on; true once it has ended.</summary>
        internal bool Step(float delta)
        {
            elapsed += delta;
            if (elapsed < delay) return false;
            apply ??= begin?.Invoke();
            float time = elapsed - delay;
            bool ended = loops >= 0 && time >= duration * loops;
            apply?.Invoke(ease(ended || duration <= 0 ? 1 : time % duration / duration));
            if (ended) complete?.Invoke();
            return ended;
        }

        static Func<float, float> Eases(Ease ease) => ease switch
        {
            Ease.OutBack => t => 1 + (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f),
            Ease.InQuad => t => t * t,
            Ease.OutBounce => Bounce,
            _ => t => 1 - (1 - t) * (1 - t),
        };

        static float Bounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    public static class DOTween
    {
        /// <summary>
        /// Steps every tween, whereas DOTween's ManualUpdate moves only tweens whose update type is
        /// Manual. unscaledDeltaTime is ignored here.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween tween in Tween.all.ToArray())
                if (tween.Step(deltaTime)) Tween.all.Remove(tween);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, Action callback) => new Tween(0, null, callback).SetDelay(delay);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 to, float duration) =>
            new Tween(duration, () => { Vector3 from = target.position; return p => target.position = from + (to - from) * p; });

        public static Tween DOScale(this Transform target, float to, float duration) =>
            new Tween(duration, () => { Vector3 from = target.localScale; return p => target.localScale = from + (new Vector3(to, to, to) - from) * p; });

        /// <summary>Adds its share of the turn each step, so that it blends with other rotations.</summary>
        public static Tween DOBlendableLocalRotateBy(this Transform target, Vector3 by, float duration, RotateMode mode) =>
            new Tween(duration, () => { float done = 0; return p => { target.localEulerAngles += by * (p - done); done = p; }; });

        public static Tween DOColor(this Text target, Color to, float duration) =>
            new Tween(duration, () =>
            {
                Color from = target.color;
                return p => target.color = new Color(from.r + (to.r - from.r) * p, from.g + (to.g - from.g) * p, from.b + (to.b - from.b) * p, from.a + (to.a - from.a) * p);
            });
    }
}
