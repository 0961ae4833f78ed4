// A UI prefab as the editor leaves it: each empty serialized field the prefab fills (images,
// texts, canvas groups, sub-panels) gets a child object of its type, filled in turn; SO fields take
// the shared asset of that name (Assets.Wire); a component's own gameObject field is its object.
// Pooled prefabs and the menu manager itself are left to the caller.
using System;
using System.Reflection;
using TalroDor.Internal.UI;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Prefab
    {
        public static T Child<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent) go.transform.SetParent(parent);
            return typeof(T) == typeof(RectTransform) || typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
        }

        /// <summary>The Button on that object, its onClick calling click (if any) as the inspector wires it.</summary>
        public static UnityEngine.UI.Button Tap(Component on, UnityEngine.Events.UnityAction click)
        {
            var b = on.GetComponent<UnityEngine.UI.Button>() ?? on.gameObject.AddComponent<UnityEngine.UI.Button>();
            if (click != null) b.onClick.AddListener(click);
            return b;
        }

        /// <summary>The object renamed name, its Button's onClick calling click.</summary>
        public static UnityEngine.UI.Button Tap(GameObject go, string name, UnityEngine.Events.UnityAction click)
        {
            go.name = name;
            return Tap(go.transform, click);
        }

        /// <summary>A child Button named name under parent, its onClick calling click.</summary>
        public static UnityEngine.UI.Button Button(Transform parent, string name, UnityEngine.Events.UnityAction click) =>
            Tap(Child<UnityEngine.UI.Button>(parent, name), click);

        public static T Fill<T>(Assets assets, T c, int depth = 0) where T : Component
        {
            assets.Wire(c);
            Walk(c, c.transform, ft => depth < 4 && !typeof(PooledPrefabMonobehavior).IsAssignableFrom(ft) && ft.Name != "IMenuManager",
                child => { if (child is MonoBehaviour) Fill(assets, child, depth + 1); });
            return c;
        }

        /// <summary>Only the UI leaves (images, texts, canvas groups, rect transforms, plain objects), as children of under.</summary>
        public static void Leaves(Component c, Transform under) => Walk(c, under, ft => ft.Namespace is "UnityEngine" or "UnityEngine.UI" or "TMPro", _ => { });

        // Each empty serialized field that takes gets a child object of its type under `under`.
        static void Walk(Component c, Transform under, Func<Type, bool> takes, Action<Component> filled)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    if (f.GetValue(c) is Object o && o != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(GameObject))
                        f.SetValue(c, f.Name == "gameObject" ? c.gameObject : Child<RectTransform>(under, f.Name).gameObject);
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && takes(ft))
                    {
                        var child = (Component)typeof(Prefab).GetMethod(nameof(Child)).MakeGenericMethod(ft).Invoke(null, new object[] { under, f.Name });
                        f.SetValue(c, child);
                        filled(child);
                    }
                }
        }
    }
}
