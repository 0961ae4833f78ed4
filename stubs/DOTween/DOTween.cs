// Stand-in for DOTween's static DOTween class, the chainable Set*/On* settings and the generic
// DOTween.To; the running tweens advance with the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public static partial class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        static bool hooked;
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked) { hooked = true; Engine.updaters += Update; Engine.resetting += () => { hooked = false; running.Clear(); }; }
            t.ease = t is Sequence ? Ease.Linear : defaultEaseType;
            running.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in running.ToList())
            {
                if (t.inSequence) { running.Remove(t); continue; }
                float dt = (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale;
                if (!t.Advance(dt)) running.Remove(t);
            }
            running.RemoveAll(t => t.killed);
        }

        /// <summary>
        /// All three arguments are ignored and nothing is configured here, whereas DOTween's Init
        /// applies recycling, safe mode and log behaviour.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) => new IDOTweenInit();
        /// <summary>
        /// This does nothing here, whereas DOTween preallocates its tween pools.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static Sequence Sequence() => Add(new Sequence());
        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new TweenerCore<float>(() => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, (a, b) => a - b));
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Add(new TweenerCore<Vector3>(() => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, (a, b) => a - b));
        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Add(new TweenerCore<Color>(() => getter(), v => setter(v), endValue, duration, ShortcutExtensions.LerpColor, (a, b) => a + b, (a, b) => a - b));

        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = Add(new TweenerCore<float>(() => 0f, _ => { }, 1f, delay, Mathf.LerpUnclamped, null, null));
            t.unscaled = ignoreTimeScale; t.onComplete = callback; t.ease = Ease.Linear;
            return t;
        }

        static IEnumerable<Tween> Matching(object targetOrId) => running.Where(t => !t.killed && t.IsFor(targetOrId)).ToList();
        public static int Kill(object targetOrId, bool complete = false)
        {
            var list = Matching(targetOrId).ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
        public static int KillAll(bool complete = false)
        {
            var list = running.ToList();
            foreach (var t in list) t.Kill(complete);
            return list.Count;
        }
    }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public partial class IDOTweenInit { }

    public static partial class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.easeCurve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.easeCurve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.relative = isRelative; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        /// <summary>
        /// The update type is ignored, so Late, Fixed and Manual tweens still run on the ordinary
        /// frame loop, unlike in DOTween, which moves them to that update.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t;
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        /// <summary>
        /// This only sets a flag, and start and end swap at startup after any delay, whereas
        /// DOTween's From jumps the target to the from value at once.
        /// </summary>
        public static T From<T>(this T t) where T : Tweener
        {
            t.fromMode = true;
            return t;
        }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
