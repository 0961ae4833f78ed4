/*
 * Base for settings assets reached through a static instance. The instance stays null until the
 * subclass's INIT stores itself in _instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    public class SOSingleton<T> : SOSSingletonBase where T : SOSSingletonBase
    {
        public static T _instance;

        public static T instance
        {
            get { return _instance; }
        }
    }
    
    public class SOSSingletonBase : Sirenix.OdinInspector.SerializedScriptableObject
    {
     
        public virtual void INIT()
        {
        }
    }
}
