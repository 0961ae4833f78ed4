// Stand-in for UnityEngine.SceneManagement: scenes are builders registered by build index (the
// host registers them, as the build settings list them). A load runs at the end of the frame:
// the objects of the scene left behind are destroyed, except DontDestroyOnLoad ones, the builder
// makes the new scene's objects, they wake, then sceneLoaded and activeSceneChanged are raised (an
// exception in a handler is logged).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int handle;
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
        public bool isLoaded { get; internal set; }
        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return Engine.allObjects.OfType<GameObject>()
                .Where(g => !g.destroyed && !g.isAsset && g.transform.parent == null && g.scene == self).ToArray();
        }
        public bool Equals(Scene o) => handle == o.handle;
        public override bool Equals(object o) => o is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
    }

    public static partial class SceneManager
    {
        static readonly SortedDictionary<int, (string name, Action build)> scenes = new SortedDictionary<int, (string, Action)>();
        static Scene active = new Scene { handle = 1, buildIndex = -1, name = "Untitled", isLoaded = true };
        static int nextHandle = 2;
        internal static readonly Scene dontDestroyScene = new Scene { handle = -1, buildIndex = -1, name = "DontDestroyOnLoad", isLoaded = true };
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Lists a scene in the build: build makes its objects when it is loaded.</summary>
        public static void Register(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static int sceneCountInBuildSettings => scenes.Count;
        public static Scene GetActiveScene() => active;

        static int IndexOf(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) return s.Key;
            return -1;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);
        public static void LoadScene(string sceneName) => LoadScene(IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { progressField = 0.9f };
            pending.Add((sceneBuildIndex, op));
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var p in pending.ToList())
            {
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.index);
                p.op.Complete();
            }
        }

        static void Load(int index)
        {
            Scene old = active;
            foreach (var go in old.GetRootGameObjects().Where(g => !g.dontDestroyOnLoad)) Engine.DestroyNow(go);
            Raise(() => sceneUnloaded?.Invoke(old));
            active = new Scene { handle = nextHandle++, buildIndex = index, name = scenes[index].name, isLoaded = true };
            Time.levelLoadTime = Time.time;
            Engine.Build(scenes[index].build);
            Raise(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
            Raise(() => activeSceneChanged?.Invoke(old, active));
        }

        // As the engine does, an exception in a handler is logged and the load goes on.
        static void Raise(Action raise)
        {
            try { raise(); } catch (Exception e) { Engine.LogException(e); }
        }

        internal static void Reset()
        {
            scenes.Clear(); pending.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            active = new Scene { handle = 1, buildIndex = -1, name = "Untitled", isLoaded = true };
        }
    }
}
