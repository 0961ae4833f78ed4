// Stand-in for UnityEngine.Resources: a registry of assets by path that whoever plays the
// engine's part (the host, a test) fills, as the Resources folders would; paths match without
// regard to case, as Unity reads them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly List<(string path, Object asset)> registry = new List<(string, Object)>();

        /// <summary>Puts an asset at a path, as a file under a Resources folder would be.</summary>
        public static void Register(string path, Object asset) => registry.Add((path, asset));

        static object As(Object o, Type type) =>
            type.IsInstanceOfType(o) ? o : o is GameObject go && (typeof(Component).IsAssignableFrom(type) || type.IsInterface) ? go.GetComponent(type) : null;

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type) =>
            registry.Where(e => Same(e.path, path) && !e.asset.destroyed).Select(e => As(e.asset, type)).OfType<Object>().FirstOrDefault();

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/');
            return registry.Where(e => !e.asset.destroyed && (prefix == "" || Same(e.path, prefix) || e.path.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)))
                .Select(e => As(e.asset, type)).OfType<Object>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Live(typeof(T), true).Cast<T>().ToArray();
    }
}
