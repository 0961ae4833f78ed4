// Stand-in for UnityEngine.Resources: a registry of assets by path that whoever plays the
// engine's part (the host, a test) fills, as the Resources folders would.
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

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type) =>
            registry.Where(e => e.path == path && !e.asset.destroyed).Select(e => As(e.asset, type)).OfType<Object>().FirstOrDefault();

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            var r = new ResourceRequest { asset = Load<T>(path) };
            r.Complete();
            return r;
        }

        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/');
            return registry.Where(e => !e.asset.destroyed && (prefix == "" || e.path == prefix || e.path.StartsWith(prefix + "/")))
                .Select(e => As(e.asset, type)).OfType<Object>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.Live(typeof(T), true).Cast<T>().ToArray();
        public static Object[] FindObjectsOfTypeAll(Type type) => Object.Live(type, true).ToArray();
        public static void UnloadUnusedAssets() { }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
