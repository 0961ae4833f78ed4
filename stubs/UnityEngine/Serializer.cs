// What Unity's serializer does for the stand-in: which fields are serialized, the values it gives
// null serialized fields (empty strings, lists and arrays, new UnityEvents and [Serializable]
// class instances), and the copy Instantiate makes (serialized fields copied, references to
// objects inside the cloned hierarchy pointed at their clones).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            bool odin = IsOdin(type);
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Any field that is public or marked is taken, whatever its type; Unity's
                    // serializer also skips fields it cannot serialize, such as Dictionary fields,
                    // interface fields or fields of classes without [Serializable].
                    if (fi.IsNotSerialized || fi.IsInitOnly || typeof(Delegate).IsAssignableFrom(fi.FieldType)) continue;
                    bool marked = fi.IsDefined(typeof(SerializeField), true) || odin && fi.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute");
                    if (fi.IsPublic || marked) list.Add(fi);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static bool IsOdin(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Namespace == "Sirenix.OdinInspector") return true;
            return false;
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) &&
            t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(t) &&
            t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void FillDefaults(object obj, int depth = 0)
        {
            // Nested [Serializable] values are filled down to eight levels here (depth 0 to 7),
            // while Unity's serializer stops at a depth of ten.
            if (depth > 7) return;
            foreach (var fi in SerializedFields(obj.GetType()))
            {
                Type t = fi.FieldType;
                object v = fi.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters) v = Activator.CreateInstance(t, true);
                    else if (IsSerializableClass(t) && !t.ContainsGenericParameters) v = Activator.CreateInstance(t, true);
                    else continue;
                    fi.SetValue(obj, v);
                }
                if (IsSerializableClass(v.GetType())) FillDefaults(v, depth + 1);
            }
        }

        /// <summary>Copies the serialized fields of from onto to, remapping references through map.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var fi in SerializedFields(from.GetType()))
                fi.SetValue(to, CopyValue(fi.GetValue(from), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                {
                    var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return copy;
                }
                // Dictionaries with a parameterless constructor are copied entry by entry, keys
                // and values remapped; Unity's serializer does not serialize Dictionary fields, so
                // Instantiate carries none of them over.
                case IDictionary d when v.GetType().GetConstructor(Type.EmptyTypes) != null:
                {
                    var copy = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) copy[CopyValue(e.Key, map, depth)] = CopyValue(e.Value, map, depth);
                    return copy;
                }
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) copy.Add(CopyValue(e, map, depth));
                    return copy;
                }
                case Events.UnityEventBase e: return e.Copy(map);
            }
            if (depth < 7 && IsSerializableClass(v.GetType()))
            {
                var copy = Activator.CreateInstance(v.GetType(), true);
                foreach (var fi in SerializedFields(v.GetType())) fi.SetValue(copy, CopyValue(fi.GetValue(v), map, depth + 1));
                return copy;
            }
            // Any other value, such as an instance of a class without [Serializable], is returned
            // as is, so original and clone share it; Unity does not carry such a field into the
            // clone.
            return v;
        }
    }

    internal static class Clone
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serializer.CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                Engine.Message(copy, "Awake", null);
                Engine.Message(copy, "OnEnable", null);
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.loadingDepth++;
            try
            {
                GameObject clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                {
                    Serializer.CopyFields(pair.Key, pair.Value, map);
                    if (pair.Key is ICloneState state) state.CopyStateTo((Component)pair.Value, map);
                }
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                return map[original];
            }
            finally { Engine.EndLoading(); }
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType());
            go.tag = source.tag; go.layer = source.layer;
            go.SetActive(source.activeSelf);
            go.transform.CopyLocal(source.transform);
            map[source] = go; map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = Engine.CreateComponent(c.GetType());
                cc.gameObjectField = go;
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                var cg = CloneTree(child.gameObject, map);
                cg.transform.parentField = go.transform;
                go.transform.children.Add(cg.transform);
            }
            Engine.Sync(go);
            return go;
        }
    }

    /// <summary>Implemented by engine stand-ins whose state Instantiate copies beyond serialized fields.</summary>
    internal interface ICloneState
    {
        void CopyStateTo(Component clone, Dictionary<Object, Object> map);
    }
}
