// Stand-in for UnityEngine.Object: names, instance ids, Unity's null semantics for destroyed
// objects, Instantiate (a clone with references inside the clone remapped), deferred Destroy,
// DontDestroyOnLoad and the FindObjectOfType family.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public Object() { Engine.allObjects.Add(this); }

        public virtual string name { get => objectName; set => objectName = value ?? ""; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            Engine.loadingDepth++;
            T clone;
            try
            {
                clone = (T)Clone.Instantiate(original, parent, false);
                Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
                if (t != null) { t.position = position; t.rotation = rotation; }
            }
            finally { Engine.EndLoading(); }
            return clone;
        }
        public static Object Instantiate(Object original) => Clone.Instantiate(original, null, false);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            Engine.destroyQueue.Add((obj, Time.time + t));
        }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        internal static IEnumerable<Object> Live(Type type, bool includeInactive) =>
            Engine.allObjects.Where(o => !o.destroyed && type.IsInstanceOfType(o) && (includeInactive || IsFound(o))).ToList();

        static bool IsFound(Object o) => o switch
        {
            GameObject go => go.activeInHierarchy,
            Behaviour b => b.gameObject.activeInHierarchy && b.enabled,
            Component c => c.gameObject.activeInHierarchy,
            _ => true,
        };

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)Live(typeof(T), includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Live(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Live(typeof(T), false).Cast<T>().ToArray();
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Live(typeof(T), includeInactive).Cast<T>().ToArray();
    }
}
