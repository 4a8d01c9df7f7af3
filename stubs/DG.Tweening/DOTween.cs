// Stand-in for the DOTween tween library, written for this project so the game's scripts run
// without it. It is not DOTween's code. Tweens advance on DOTween.ManualUpdate, which the
// simulated engine clock (UnityEngine.Engine.Frame) calls once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        InCubic,
        InBack,
        InOutCirc
    }

    public enum LoopType
    {
        Restart
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public static class DOTween
    {
        private static readonly List<Tween> live = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            live.Add(s);
            return s;
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            float start = 0;
            return Create(null, duration,
                () => start = getter().a,
                k =>
                {
                    Color c = getter();
                    c.a = Lerp(start, endValue, k);
                    setter(c);
                });
        }

        // Advances every playing tween; tweens made during the update start on the next one.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // This stub advances every live tween by deltaTime and ignores unscaledDeltaTime,
            // unlike DOTween, whose ManualUpdate advances only tweens set to UpdateType.Manual.
            foreach (Tween t in live.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    t.Advance(deltaTime);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Exception: DOTween: a tween failed and was killed: " + e);
                    t.killed = true;
                }
            }
            live.RemoveAll(t => t.killed);
        }

        public static int KillAll()
        {
            int count = 0;
            foreach (Tween t in live)
            {
                if (!t.killed)
                {
                    t.killed = true;
                    count++;
                }
            }
            live.Clear();
            return count;
        }

        internal static Tweener Create(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            Tweener t = new Tweener(target, duration, capture, apply);
            live.Add(t);
            return t;
        }

        // A tween put in a sequence is updated by the sequence only.
        internal static void Adopt(Tween t)
        {
            live.Remove(t);
        }

        internal static float Lerp(float a, float b, float k)
        {
            return k == 1f ? b : a + (b - a) * k;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InBack:
                    const float s = 1.70158f;
                    return t * t * ((s + 1) * t - s);
                case Ease.InOutCirc:
                    if (t < 0.5f)
                    {
                        return (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f;
                    }
                    float u = -2f * t + 2f;
                    return ((float)Math.Sqrt(1f - u * u) + 1f) / 2f;
                default:
                    return t * (2f - t);
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Exception: DOTween: a tween callback failed: " + e);
            }
        }
    }

    public abstract class Tween
    {
        // Slack for float durations, so a 0.3 s tween ends on its 15th 0.02 s step.
        private const double Slack = 1e-5;

        public TweenCallback onComplete;
        internal float duration;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.Object target;
        internal bool killed;
        private double position;
        private int completedLoops;

        internal bool TargetGone
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        // Shows the tween at the given time of the current loop.
        internal abstract void Render(float time);

        // Back to the start values, for the next loop.
        internal abstract void Rewind();

        internal void Advance(float deltaTime)
        {
            double remaining = deltaTime;
            while (!killed)
            {
                if (loops < 0 && duration <= 0)
                {
                    Render(0);
                    return;
                }
                if (position + remaining < duration - Slack)
                {
                    position += remaining;
                    Render((float)position);
                    return;
                }
                remaining = Math.Max(0, remaining - (duration - position));
                position = duration;
                Render(duration);
                if (killed)
                {
                    return;
                }
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    killed = true;
                    DOTween.Fire(onComplete);
                    return;
                }
                Rewind();
                position = 0;
            }
        }

        // Kill(true): jumps to the end and completes.
        internal void Finish()
        {
            position = duration;
            Render(duration);
            killed = true;
            DOTween.Fire(onComplete);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action capture;
        private readonly Action<float> apply;
        private bool captured;

        internal Tweener(UnityEngine.Object target, float duration, Action capture, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.capture = capture;
            this.apply = apply;
        }

        internal override void Render(float time)
        {
            if (!captured)
            {
                // The start value is the one found when the tween first runs.
                captured = true;
                capture();
            }
            apply(time >= duration ? 1f : DOTween.Evaluate(ease, time / duration));
        }

        internal override void Rewind()
        {
            if (captured)
            {
                apply(0f);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool reached;
        }

        private readonly List<Entry> entries = new List<Entry>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.Adopt(t);
            entries.Add(new Entry { at = atPosition, tween = t });
            // Only one loop of the inserted tween counts toward the sequence length, and Render
            // plays it once, unlike DOTween, which plays a nested tween's finite loops inside the
            // sequence.
            duration = Math.Max(duration, atPosition + t.duration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            duration += interval;
            return this;
        }

        // The callback fires when the sequence reaches its present end.
        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { at = duration, callback = callback });
            return this;
        }

        internal override void Render(float time)
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.reached || time < e.at - 1e-5f)
                {
                    continue;
                }
                if (e.callback != null)
                {
                    e.reached = true;
                    DOTween.Fire(e.callback);
                    continue;
                }
                Tween t = e.tween;
                if (t.killed)
                {
                    continue;
                }
                if (t.TargetGone)
                {
                    // A destroyed target ends the whole sequence, silently.
                    killed = true;
                    return;
                }
                float local = time - e.at;
                if (local >= t.duration - 1e-5f)
                {
                    e.reached = true;
                    t.Render(t.duration);
                    DOTween.Fire(t.onComplete);
                }
                else
                {
                    t.Render(Math.Max(0f, local));
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = entries.Count - 1; i >= 0; i--)
            {
                entries[i].reached = false;
                if (entries[i].tween != null && !entries[i].tween.killed)
                {
                    entries[i].tween.Rewind();
                }
            }
        }
    }
}
