// The stand-in's own frame loop, playing the part of Unity's player loop: it creates components,
// keeps each MonoBehaviour's Awake/OnEnable/Start/OnDisable/OnDestroy in step with its active
// state, runs FixedUpdate/Update/LateUpdate, coroutines, Invoke and deferred Destroy each frame,
// and loads the scenes that SceneManager asked for at the end of the frame.
// Messages are found the way Unity finds them: by name, at any access level, most-derived first.
// An exception in a message is logged (Debug.LogException) and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<Object> allObjects = new List<Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int loadingDepth, assetDepth;
        static readonly List<GameObject> pendingSync = new List<GameObject>();

        /// <summary>Length of one frame in seconds (the frame loop advances Time by this much).</summary>
        public static float frameTime = 1f / 60f;

        /// <summary>Exceptions thrown by the game's messages and callbacks, logged and kept.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Called every frame after Update, for libraries that tick (tweens, input).</summary>
        public static event Action updaters;
        public static event Action lateUpdaters;
        /// <summary>Raised by Reset, for libraries that keep state of their own (DOTween's running tweens).</summary>
        internal static event Action resetting;

        internal sealed class Invocation
        {
            public readonly MonoBehaviour target; public readonly string method; public float time; public readonly float repeat;
            public Invocation(MonoBehaviour t, string m, float time, float repeat) { target = t; method = m; this.time = time; this.repeat = repeat; }
        }

        /// <summary>
        /// Runs build with Awake/OnEnable held back until it returns, as Unity wakes a loaded scene or
        /// an instantiated prefab only once all its serialized fields are set.
        /// </summary>
        public static void Build(Action build)
        {
            loadingDepth++;
            try { build(); }
            finally { EndLoading(); }
        }

        /// <summary>Objects created inside stand for assets (prefabs): they never wake, and Instantiate clones them.</summary>
        public static T Asset<T>(Func<T> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        internal static void EndLoading()
        {
            if (--loadingDepth > 0) return;
            var list = pendingSync.ToList();
            pendingSync.Clear();
            foreach (var go in list) Sync(go);
        }

        internal static Component CreateComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            return c;
        }

        /// <summary>Brings the messages of every behaviour under go in step with its active and enabled state.</summary>
        internal static void Sync(GameObject go)
        {
            if (go.isAsset) return;
            if (loadingDepth > 0) { if (!pendingSync.Contains(go)) pendingSync.Add(go); return; }
            foreach (var g in go.SelfAndDescendants().ToList())
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || mb.gameObjectField != g) continue;
                    bool active = g.activeInHierarchy;
                    if (active && !mb.awoken) { mb.awoken = true; Message(mb, "Awake", null); }
                    if (mb.destroyed) continue;
                    bool on = active && mb.enabled;
                    if (on && !mb.isOn) { mb.isOn = true; Message(mb, "OnEnable", null); }
                    else if (!on && mb.isOn)
                    {
                        mb.isOn = false;
                        if (!active) mb.StopAllCoroutines();
                        Message(mb, "OnDisable", null);
                    }
                }
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.ContainsGenericParameters);
            return methods[(type, name, argCount)] = m;
        }

        /// <summary>Calls a message by name; an IEnumerator result is started as a coroutine.</summary>
        internal static object Message(Object target, string name, object[] args, bool asCoroutine = true)
        {
            var m = FindMethod(target.GetType(), name, args?.Length ?? 0) ??
                    (args == null ? null : FindMethod(target.GetType(), name, 0));
            if (m == null) return null;
            object result = null;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
            if (asCoroutine && result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                return mb.StartCoroutine(routine);
            return result;
        }

        /// <summary>Sends a physics or other message (OnTriggerEnter...) to every active behaviour of go.</summary>
        public static void SendMessage(GameObject go, string name, params object[] args)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>().ToList())
                if (mb.isOn) Message(mb, name, args);
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static Type FindType(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .FirstOrDefault(t => t.Name == name || t.FullName == name);

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToList()) DestroyComponent(c);
                    go.transform.parentField?.children.Remove(go.transform);
                    go.destroyed = true;
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    return;
                case Component c:
                    DestroyComponent(c);
                    c.gameObjectField?.components.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Message(obj, "OnDisable", null); Message(obj, "OnDestroy", null); }
                    obj.destroyed = true;
                    break;
            }
            allObjects.Remove(obj);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.target == mb);
                if (mb.isOn) { mb.isOn = false; Message(mb, "OnDisable", null); }
                if (mb.awoken) Message(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            allObjects.Remove(c);
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance(frameTime);
            RunPosted();
            RunStarts();
            Time.fixedAccumulator += Time.deltaTime;
            while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (var mb in behaviours.ToList()) if (mb.isOn && mb.started && !mb.destroyed) Message(mb, "FixedUpdate", null);
                Time.inFixedStep = false;
                ResumeCoroutines(Coroutine.Phase.FixedUpdate);
            }
            RunStarts();
            foreach (var mb in behaviours.ToList()) if (mb.isOn && mb.started && !mb.destroyed) Message(mb, "Update", null);
            Guard(updaters);
            ResumeCoroutines(Coroutine.Phase.Update);
            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToList())
            {
                if (inv.repeat > 0f) inv.time += inv.repeat; else invokes.Remove(inv);
                if (!inv.target.destroyed) Message(inv.target, inv.method, null);
            }
            foreach (var mb in behaviours.ToList()) if (mb.isOn && mb.started && !mb.destroyed) Message(mb, "LateUpdate", null);
            Guard(lateUpdaters);
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.ProcessPending();
        }

        static void Guard(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); } catch (Exception e) { LogException(e); }
            }
        }

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToList())
            {
                if (!mb.isOn || mb.started || mb.destroyed) continue;
                mb.started = true;
                Message(mb, "Start", null);
            }
        }

        static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (var c in coroutines.ToList()) if (!c.done && c.ReadyIn(phase)) c.Step();
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Step(); }
        public static void RunSeconds(float seconds)
        {
            float end = Time.unscaledTime + seconds - frameTime / 2f;
            while (Time.unscaledTime < end) Step();
        }
        /// <summary>Steps frames until condition holds; false when maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Step(); }
            return condition();
        }

        /// <summary>The application's stop, as Unity's: OnApplicationQuit to every behaviour of an active
        /// object, then PlayerPrefs saved.</summary>
        public static void Quit()
        {
            foreach (var mb in behaviours.ToList())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Forgets every object, scene, saved value, clock and random state: a fresh start, for tests.</summary>
        public static void Reset()
        {
            foreach (var o in allObjects.ToList()) o.destroyed = true;
            allObjects.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); pendingSync.Clear();
            exceptions.Clear(); updaters = null; lateUpdaters = null; RunPosted(true);
            resetting?.Invoke(); resetting = null;
            loadingDepth = 0; assetDepth = 0;
            Time.Reset();
            PlayerPrefs.UseFile(null);
            AndroidJavaObject.sdkInt = 29;
            HedgehogTeam.EasyTouch.EasyTouch.Clear();
            DalmevanSauce.Reset();
            Random.InitState(0);
            Resources.registry.Clear();
            SceneManagement.SceneManager.Reset();
        }
    }
}
