// Stand-in for DOTween (DG.Tweening): tweens really move their target's value on the stand-in
// engine's frame loop, with delay, ease, loops, relative values, sequences, unscaled time
// (SetUpdate(true)) and the OnStart/OnUpdate/OnStepComplete/OnComplete callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom, CubicBezier }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public abstract partial class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed, delayElapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool unscaled, relative, started, killed, paused, autoKill = true, isComplete, inSequence;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        public float timeScale = 1f;

        public bool active => !killed;
        internal bool IsFor(object t) => Equals(target, t) || Equals(id, t);

        /// <summary>Advances the tween by dt seconds; true while it goes on.</summary>
        internal bool Advance(float dt)
        {
            if (killed) return false;
            if (paused) return true;
            dt *= timeScale;
            if (delayElapsed < delay) { delayElapsed += dt; if (delayElapsed < delay) return true; dt = delayElapsed - delay; }
            if (!started) { started = true; Startup(); Call(onStart); }
            elapsed += dt;
            while (true)
            {
                if (duration <= 0f || elapsed >= duration)
                {
                    Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 0f : 1f);
                    Call(onUpdate);
                    completedLoops++;
                    Call(onStepComplete);
                    if (killed) return false;
                    if (loops >= 0 && completedLoops >= loops) { Finish(); return false; }
                    elapsed = duration <= 0f ? 0f : elapsed - duration;
                    NextLoop();
                    if (duration <= 0f) return true;
                    continue;
                }
                float t = elapsed / duration;
                Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1f - t : t);
                Call(onUpdate);
                return !killed;
            }
        }

        internal void Finish()
        {
            isComplete = true;
            Call(onComplete);
            if (autoKill) Kill();
        }

        internal float Eased(float t) => easeCurve != null ? easeCurve.Evaluate(t) : Easing.Evaluate(ease, t);
        internal virtual void Startup() { }
        internal virtual void NextLoop() { }
        internal abstract void Apply(float t);

        internal void Call(TweenCallback c)
        {
            if (c == null) return;
            try { c(); } catch (Exception e) { Debug.LogException(e); Engine.exceptions.Add(e); }
        }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) { if (!started) { started = true; Startup(); } Apply(1f); Call(onComplete); }
            killed = true;
        }

        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && !paused && !isComplete;
        public bool IsComplete() => isComplete;
        internal bool speedBased;
        /// <summary>The time reached in the current loop.</summary>
        public float position => elapsed;
        /// <summary>
        /// includeLoops is ignored and one loop's length is returned, whereas DOTween multiplies by
        /// the loop count when it is true, so 0.5 s with 3 loops gives 1.5 there but 0.5 here.
        /// </summary>
        public float Duration(bool includeLoops = true) => duration;
        public void Complete(bool withCallbacks) { if (!started) { started = true; Startup(); } Apply(1f); Finish(); }
        public void Complete() => Complete(false);
    }

    /// <summary>A tween of one value between a start and an end, read and written through getter and setter.</summary>
    public partial class Tweener : Tween
    {
        internal bool fromMode;
        internal Action<float> applier;
        internal Action startup;
        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float t) => applier(Eased(t));
        internal Action nextLoop;
        internal override void NextLoop() => nextLoop?.Invoke();
    }

    public sealed partial class TweenerCore<T> : Tweener
    {
        internal T startValue, endValue, changeValue;
        internal Func<T> getter; internal Action<T> setter;
        internal Func<T, T, float, T> lerp; internal Func<T, T, T> add, sub;

        internal TweenerCore(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> sub)
        {
            this.getter = getter; this.setter = setter; endValue = end; this.duration = duration;
            this.lerp = lerp; this.add = add; this.sub = sub;
            // Only Vector3 tweens turn a speed into seconds, so a speed-based float tween keeps
            // the speed as its duration here, which DOTween would convert.
            startup = () =>
            {
                T current = getter();
                if (fromMode) { startValue = relative && this.add != null ? this.add(current, endValue) : endValue; endValue = current; }
                else { startValue = current; if (relative && this.add != null) endValue = this.add(current, endValue); }
                // Speed-based: the duration given is a speed in units a second.
                if (speedBased && startValue is Vector3 a && endValue is Vector3 b) this.duration = Vector3.Distance(a, b) / this.duration;
            };
            applier = t => setter(lerp(startValue, endValue, t));
            nextLoop = () =>
            {
                if (loopType == LoopType.Incremental && add != null && sub != null)
                {
                    T diff = sub(endValue, startValue);
                    startValue = endValue; endValue = add(endValue, diff);
                }
            };
        }
    }

    public sealed partial class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        float lastAppendEnd, lastInsertAt, position;

        internal Sequence() { ease = Ease.Linear; }

        static float Span(Tween t) => t.delay + t.duration * Math.Max(1, t.loops);

        public Sequence Append(Tween t) { Adopt(t); lastInsertAt = lastAppendEnd; items.Add((lastAppendEnd, t)); lastAppendEnd += Span(t); Grow(); return this; }
        public Sequence Join(Tween t) { Adopt(t); items.Add((lastInsertAt, t)); Grow(); return this; }
        public Sequence Insert(float at, Tween t) { Adopt(t); lastInsertAt = at; items.Add((at, t)); Grow(); return this; }
        public Sequence AppendInterval(float interval) { lastAppendEnd += interval; Grow(); return this; }
        public Sequence AppendCallback(TweenCallback cb) { callbacks.Add((lastAppendEnd, cb)); return this; }
        public Sequence InsertCallback(float at, TweenCallback cb) { callbacks.Add((at, cb)); Grow(at); return this; }

        void Adopt(Tween t) { t.inSequence = true; DOTween.running.Remove(t); }
        void Grow(float min = 0f) => duration = Math.Max(Math.Max(duration, min), items.Count == 0 ? lastAppendEnd : Math.Max(lastAppendEnd, items.Max(i => i.at + Span(i.tween))));

        internal override void NextLoop()
        {
            position = 0f;
            foreach (var (_, t) in items) { t.elapsed = 0f; t.delayElapsed = 0f; t.completedLoops = 0; t.isComplete = false; t.started = false; }
        }

        /// <summary>
        /// The t passed in is never eased, so SetEase on a Sequence has no effect here, whereas
        /// DOTween eases the whole sequence's timeline.
        /// </summary>
        internal override void Apply(float t)
        {
            float target = t * duration;
            foreach (var (at, cb) in callbacks) if (at >= position && at <= target && (at > position || position == 0f)) Call(cb);
            foreach (var (at, tw) in items)
            {
                if (tw.killed || tw.isComplete || target < at) continue;
                tw.Advance(target - at - Math.Max(position - at, 0f));
            }
            position = target;
        }
    }
}
