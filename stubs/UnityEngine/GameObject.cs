// Stand-in for UnityEngine.GameObject: components, hierarchy through its Transform, active state
// with Unity's messages on activation, tags and layers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformField;
        bool active = true;
        internal bool dontDestroyOnLoad;
        internal Scene ownerScene;

        /// <summary>
        /// Any string is taken as a tag, unlike Unity, which throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer, while Unity accepts only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            ownerScene = SceneManager.GetActiveScene();
            if (Engine.assetDepth > 0) isAsset = true;
            Type transformType = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            transformField = (Transform)Engine.CreateComponent(transformType);
            transformField.gameObjectField = this;
            this.components.Add(transformField);
            Engine.loadingDepth++;
            try { foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t); }
            finally { Engine.EndLoading(); }
            Engine.Sync(this);
        }

        /// <summary>Set for the objects that stand for assets (prefabs): they are never awake.</summary>
        internal bool isAsset;

        public Transform transform => transformField;
        public GameObject gameObject => this;
        public Scene scene => dontDestroyOnLoad ? SceneManager.dontDestroyScene : ownerScene;

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && !transform.root.gameObject.isAsset &&
                                          (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Sync(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// There is no DisallowMultipleComponent check here, so a second copy of such a type is
        /// added, where Unity refuses it, logs an error and returns null.
        /// </summary>
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transformField)) return transformField;
                return transformField.ReplaceBy(type);
            }
            foreach (var required in type.GetCustomAttributes(typeof(RequireComponent), true).Cast<RequireComponent>())
                foreach (var r in required.types)
                    if (r != null && typeof(Component).IsAssignableFrom(r) && GetComponent(r) == null) AddComponent(r);
            var c = Engine.CreateComponent(type);
            c.gameObjectField = this;
            components.Add(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
                foreach (var go in child.gameObject.SelfAndDescendants())
                    yield return go;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(g => includeInactive || g.activeInTree).SelectMany(g => g.GetComponents<T>()).ToArray();

        internal IEnumerable<GameObject> SelfAndAncestors()
        {
            for (Transform t = transform; t != null; t = t.parent) yield return t.gameObject;
        }
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive) => GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInParent<T>(bool includeInactive) =>
            SelfAndAncestors().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        static IEnumerable<GameObject> SceneObjects() =>
            Engine.allObjects.OfType<GameObject>().Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                return SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0])
                    .Select(g => g.transform.Find(parts[1])?.gameObject).FirstOrDefault(g => g != null && g.activeInHierarchy);
            }
            return SceneObjects().FirstOrDefault(g => g.name == name);
        }
    }
}
