// Stand-in for Demigiant's "DOTween" tween library for Unity (namespace DG.Tweening), which no
// package registry here serves. It is its own small working tween library, written from the game
// scripts' call sites, with only the members they call: the shortcuts are in Shortcuts.cs.
//
// How it runs: the first tween made creates a hidden GameObject "[DOTween]" (kept across scene loads
// with Object.DontDestroyOnLoad) whose behaviour's Update steps every tween once per engine frame by
// Time.deltaTime, so Time.timeScale applies. Tweens are stepped in the order they were made. A tween
// reads its start value when it starts, that is on the first step after its delay; a zero-length
// tween snaps to its end value and completes on that step. A tween whose target is null or destroyed
// does nothing and calls nothing. A tween put into a Sequence is stepped only by that sequence.
// An exception thrown by a callback is printed with Debug.LogException and the tweens go on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutExpo,
        OutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    // Only straight lines between the points are drawn.
    public enum PathType
    {
        Linear,
    }

    // Orientation along the path is not simulated; the mode has no effect.
    public enum PathMode
    {
        Full3D,
    }

    public static class DOTween
    {
        // Float sums of the engine's 0.02 s frames fall a hair short of round times (20 frames are
        // 0.39999998 s); this tolerance keeps that from costing an extra frame.
        internal const float Epsilon = 0.0001f;

        // Standalone tweens in the order they were made.
        private static readonly List<Tween> tweens = new List<Tween>();

        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            Add(sequence);
            return sequence;
        }

        internal static void Add(Tween tween)
        {
            // A destroyed runner compares equal to null (UnityEngine.Object's operator). Tweens left
            // from before belonged to the world that went with it, so they are dropped.
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(tween);
        }

        // Stops the standalone tweens of target without completing them.
        internal static int Kill(UnityEngine.Object target)
        {
            int count = 0;
            foreach (var tween in tweens)
            {
                if (!tween.done && !tween.nested && tween is Tweener tweener && tweener.IsOn(target))
                {
                    tween.done = true;
                    count++;
                }
            }
            return count;
        }

        // One engine frame. Tweens made during this step (by a callback) wait for the next one.
        internal static void Step(float deltaTime)
        {
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                Tween tween = tweens[i];
                if (tween.done || tween.nested)
                {
                    continue;
                }
                try
                {
                    tween.time += deltaTime;
                    tween.GoTo(tween.time);
                }
                catch (Exception e)
                {
                    tween.done = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.done || t.nested);
        }

        // A callback runs as the engine runs any: an exception is printed and play goes on.
        internal static void Run(TweenCallback callback)
        {
            if (callback != null)
            {
                Host.Run(() => callback());
            }
        }
    }

    // The hidden behaviour on "[DOTween]" that steps the tweens every frame.
    internal class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    public abstract class Tween
    {
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        // Time since the tween was made (its delay included); kept for standalone tweens only.
        internal float time;
        internal bool started;
        // Completed or stopped: never stepped again.
        internal bool done;
        // Put into a sequence: stepped by the sequence only.
        internal bool nested;

        // The ease applies to a single tween; a sequence plays its parts as they are.
        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        // loops -1 repeats forever (and never completes). Loops apply to a single tween.
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tween OnStart(TweenCallback action)
        {
            onStart = action;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // Delay plus every loop; endless loops count one loop.
        internal abstract float FullDuration { get; }

        // Plays the tween up to t seconds after it was made (or placed in its sequence).
        internal abstract void GoTo(float t);
    }

    // A tween of one value of one target.
    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        // The target existed when the tween was made; a tween made on a null target never acts.
        private readonly bool hadTarget;
        private readonly float duration;
        // Reads the start value.
        private readonly Action startup;
        // Sets the value at an eased progress: 0 is the start value, 1 the end value.
        private readonly Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            hadTarget = target != null;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            if (hadTarget)
            {
                DOTween.Add(this);
            }
        }

        internal bool IsOn(UnityEngine.Object other)
        {
            return hadTarget && ReferenceEquals(target, other);
        }

        // The target was there and has been destroyed since.
        internal bool TargetLost
        {
            get { return hadTarget && target == null; }
        }

        private int LoopCount
        {
            get { return loops < 0 ? -1 : Math.Max(loops, 1); }
        }

        internal override float FullDuration
        {
            get { return delay + duration * Math.Max(LoopCount, 1); }
        }

        internal override void GoTo(float t)
        {
            if (done)
            {
                return;
            }
            if (!hadTarget)
            {
                // Does nothing, but still takes its time inside a sequence.
                done = t >= FullDuration - DOTween.Epsilon;
                return;
            }
            if (target == null)
            {
                done = true;
                return;
            }
            if (!started)
            {
                if (t < delay - DOTween.Epsilon)
                {
                    return;
                }
                started = true;
                startup();
                DOTween.Run(onStart);
                // The callback may have killed the tween or destroyed its target.
                if (done || target == null)
                {
                    done = true;
                    return;
                }
            }

            float elapsed = t - delay;
            int count = LoopCount;
            if (count > 0 && elapsed >= duration * count - DOTween.Epsilon)
            {
                // The end of the last loop: a yoyo's even-numbered loop ends back at the start.
                bool backAtStart = loopType == LoopType.Yoyo && count % 2 == 0;
                apply(backAtStart ? 0f : 1f);
                done = true;
                DOTween.Run(onComplete);
                return;
            }
            if (duration <= 0f)
            {
                // An endless zero-length tween just stays at its end value.
                apply(1f);
                return;
            }
            int loop = (int)(elapsed / duration);
            float progress = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            apply(Eased(ease, progress));
        }

        private static float Eased(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InQuad:
                    return p * p;
                case Ease.OutQuad:
                    return p * (2f - p);
                case Ease.InOutQuad:
                    return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                case Ease.InCubic:
                    return p * p * p;
                case Ease.OutExpo:
                    return p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
                case Ease.OutBack:
                    // Overshoots the end by about 10% and settles back.
                    const float s = 1.70158f;
                    float q = p - 1f;
                    return 1f + q * q * ((s + 1f) * q + s);
                default:
                    return p;
            }
        }
    }

    // Tweens and callbacks placed on one timeline.
    public class Sequence : Tween
    {
        private class Entry
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool called;
        }

        private readonly List<Entry> entries = new List<Entry>();
        // Where the last appended tween begins (Join places a tween there) and where the timeline ends.
        private float lastAppendAt;
        private float end;

        internal Sequence()
        {
        }

        // Plays tween after everything placed so far.
        public Sequence Append(Tween tween)
        {
            lastAppendAt = end;
            Place(tween, end);
            return this;
        }

        // Plays tween beside the last appended one, from the same moment; its delay offsets it.
        public Sequence Join(Tween tween)
        {
            Place(tween, lastAppendAt);
            return this;
        }

        // Calls callback once everything placed so far is over.
        public Sequence AppendCallback(TweenCallback callback)
        {
            entries.Add(new Entry { at = end, callback = callback });
            return this;
        }

        private void Place(Tween tween, float at)
        {
            tween.nested = true;
            entries.Add(new Entry { at = at, tween = tween });
            end = Math.Max(end, at + tween.FullDuration);
        }

        internal override float FullDuration
        {
            get { return delay + end; }
        }

        internal override void GoTo(float t)
        {
            if (done)
            {
                return;
            }
            if (!started)
            {
                if (t < delay - DOTween.Epsilon)
                {
                    return;
                }
                started = true;
                DOTween.Run(onStart);
            }
            float elapsed = t - delay;
            bool finished = true;
            foreach (var entry in entries)
            {
                // A part whose target has been destroyed stops the whole sequence, callbacks included.
                if (entry.tween is Tweener tweener && tweener.TargetLost)
                {
                    done = true;
                    return;
                }
                if (entry.tween != null)
                {
                    entry.tween.GoTo(elapsed - entry.at);
                    finished &= entry.tween.done;
                }
                else if (!entry.called)
                {
                    if (elapsed >= entry.at - DOTween.Epsilon)
                    {
                        entry.called = true;
                        DOTween.Run(entry.callback);
                    }
                    finished &= entry.called;
                }
                if (done)
                {
                    return;
                }
            }
            if (finished)
            {
                done = true;
                DOTween.Run(onComplete);
            }
        }
    }
}
