/*
 * Serializable wrapper around a single object reference so it can be stored and drawn as a field;
 * isPlaying forwards to SUtil.isPlaying.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.Editor
{
    [System.Serializable]
    public class SOSSingletonDrawer<T> where T : UnityEngine.Object
    {
        public static bool isPlaying => SUtil.isPlaying;
        [SerializeField] private T instance;

        public SOSSingletonDrawer(T t)
        {
            instance = t;
        }

    }

}
