// Stand-in for DOTween (DG.Tweening): tweens that run each frame in scaled time, after an optional delay, from their start value to their end value, and sequences.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed, delay;
        internal Func<bool> targetAlive = () => true;
        internal bool started, completed, inSequence;
        public TweenCallback onComplete;
        public bool active { get; internal set; } = true;
        public bool playedOnce { get { return started; } }
        public float position { get { return Math.Min(elapsed, duration); } }
        public bool IsComplete() { return completed; }
        public int CompletedLoops() { return completed ? 1 : 0; }

        /// <summary>Advances by dt; true once finished.</summary>
        internal bool Advance(float dt)
        {
            if (!active) return true;
            if (!targetAlive()) { active = false; return true; }
            if (!started && (delay -= dt) > 0) return false;
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            if (!Step(dt)) return false;
            completed = true;
            if (!inSequence) active = false;
            onComplete?.Invoke();
            return true;
        }
        internal virtual void Begin() { }
        /// <summary>Applies the tween's progress; true once it has reached its end.</summary>
        internal abstract bool Step(float dt);
    }

    public class Tweener : Tween
    {
        internal Action begin;
        internal Action<float> apply;
        internal override void Begin() { begin(); }
        internal override bool Step(float dt)
        {
            // Progress is linear in this stub; DOTween eases with OutQuad unless SetEase or the
            // default ease says otherwise.
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(t);
            return t >= 1;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int current;
        public Sequence Append(Tween t)
        {
            DOTween.running.Remove(t);
            t.inSequence = true;
            steps.Add(t);
            duration += t.duration;
            return this;
        }
        public Sequence AppendCallback(TweenCallback callback) { return Append(new Tweener { begin = () => { }, apply = t => callback() }); }
        internal override bool Step(float dt)
        {
            while (current < steps.Count)
            {
                if (!steps[current].Advance(dt)) return false;
                // Time left over when a step ends is not passed on, so the next step starts with
                // zero progress this frame, whereas a DOTween sequence carries the excess into it.
                dt = 0;
                current++;
            }
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        public static Sequence Sequence() { Sequence s = new Sequence(); running.Add(s); return s; }

        internal static T Add<T>(T tween, UnityEngine.Object target) where T : Tween
        {
            tween.targetAlive = () => target != null;
            running.Add(tween);
            return tween;
        }

        /// <summary>Runs once a frame, after the coroutines.</summary>
        internal static void Update()
        {
            foreach (Tween t in running.ToArray())
            {
                bool finished;
                try { finished = t.Advance(Time.deltaTime); }
                catch (Exception e) { Engine.Guard(() => throw e); finished = true; }
                if (finished) running.Remove(t);
            }
        }
        internal static void Reset() { running.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener Make<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp, float duration)
        {
            T start = default(T);
            return DOTween.Add(new Tweener { duration = duration, begin = () => start = get(), apply = t => set(lerp(start, end, t)) }, target);
        }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        { return Make(target, () => target.position, v => target.position = v, endValue, Lerp, duration); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        { return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, Lerp, duration); }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        { return Make(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, Lerp, duration); }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        { return Make(target, () => target.localScale, v => target.localScale = v, endValue, Lerp, duration); }
        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        { return Make(target, () => target.localScale.y, v => target.localScale = new Vector3(target.localScale.x, v, target.localScale.z), endValue, Lerp, duration); }
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        { return Make(target, () => target.color, v => target.color = v, endValue, Color.Lerp, duration); }
        public static Tweener DOFade(this Image target, float endValue, float duration)
        { return Make(target, () => target.color.a, v => target.color = new Color(target.color.r, target.color.g, target.color.b, v), endValue, Lerp, duration); }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        { return Make(target, () => target.alpha, v => target.alpha = v, endValue, Lerp, duration); }
    }
}
