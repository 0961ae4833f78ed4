// Stand-in for UnityEngine.ScriptableObject: CreateInstance with the serializer's defaults, then
// Awake and OnEnable as Unity calls them.
using System;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(so);
            Engine.Message(so, "Awake", null);
            Engine.Message(so, "OnEnable", null);
            return so;
        }
    }
}
