// Stand-in for DOTween (DG.Tweening): tweens that move their values over the engine's frames, with delay, ease and completion.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutExpo, InOutExpo, OutBack }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Add(new Tween(getter, setter, endValue, duration));

        public static Tween To(Func<int> getter, Action<int> setter, int endValue, float duration) =>
            Add(new Tween(() => getter(), v => setter((int)Math.Round(v)), endValue, duration));

        static Tween Add(Tween tween)
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Tick(deltaTime)) tweens.Remove(tween);
        }

        /// <summary>
        /// KillAll here only empties the list, so the dropped tweens never reach ended and their
        /// keepWaiting stays true, while DOTween makes killed tweens inactive, which ends
        /// WaitForCompletion.
        /// </summary>
        internal static void KillAll() => tweens.Clear();
    }

    // Also the yield instruction that WaitForCompletion hands out: it waits while the tween runs.
    public class Tween : CustomYieldInstruction
    {
        readonly Func<float> getter;
        readonly Action<float> setter;
        readonly float endValue, duration;
        float? startValue;
        float delay, elapsed;
        /// <summary>
        /// Without SetEase this stub eases OutExpo, because that is the enum's first value; DOTween
        /// defaults to OutQuad.
        /// </summary>
        Ease ease;
        Action onComplete;
        bool started, paused, ended;

        internal Tween(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
        }

        public override bool keepWaiting => !ended;

        public Tween From(float fromValue)
        {
            startValue = fromValue;
            setter(fromValue);
            return this;
        }

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween OnComplete(Action action) { onComplete = action; return this; }
        public void Kill() => ended = true;
        public Tween WaitForCompletion() => this;

        public void Rewind()
        {
            if (started) setter(startValue.Value);
            elapsed = 0;
            paused = true;
        }

        internal bool Tick(float deltaTime)
        {
            if (ended || paused) return !ended;
            elapsed += deltaTime;
            if (elapsed < delay) return true;
            if (!started) startValue ??= getter();
            started = true;
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            setter(startValue.Value + (endValue - startValue.Value) * Evaluate(t));
            if (t < 1) return true;
            ended = true;
            onComplete?.Invoke();
            return false;
        }

        float Evaluate(float t)
        {
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.OutExpo:
                    return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t <= 0 ? 0 : t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
                default:
                    const float c1 = 1.70158f, c3 = c1 + 1;
                    return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            DOTween.To(() => target.anchoredPosition.y, y => target.anchoredPosition.y = y, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            DOTween.To(() => target.localScale.x, s => target.localScale = new Vector3(s, s, s), endValue, duration);
    }
}
