// Stand-in for the Obdatec channel SDK's base pieces: the singletons (a MonoSingleton makes its
// object on first use and lets it set its platform interface through init()), the Android bridge
// (no Java here: each call is printed and kept, answers are the type's default), the sound switch
// around ads, the analytics hook (printed) and the toast panel.
using System.Collections.Generic;
using UnityEngine;

namespace Obdatec
{
    public interface SingletonInterface<T>
    {
        void init();
    }

    public class Singleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance => instance ??= new T();
    }

    public class MonoSingleton<T, TI> : MonoBehaviour where T : MonoSingleton<T, TI>
    {
        static T instance;
        protected TI mInterface;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    DontDestroyOnLoad(instance.gameObject);
                    (instance as SingletonInterface<T>)?.init();
                }
                return instance;
            }
        }
    }
}

namespace Obdatec.Extend
{
    public class AndroidBridge
    {
        public readonly List<string> calls = new List<string>();

        public void CallFun(string name, object[] args)
        {
            calls.Add(name);
            Debug.Log("[Obdatec] " + name + "(" + string.Join(", ", args) + ")");
        }

        public T CallFun<T>(string name, object[] args)
        {
            CallFun(name, args);
            return default;
        }
    }

    public static class Sound
    {
        public static void SoundMute() => AudioListener.volume = 0f;
        public static void SoundOpen() => AudioListener.volume = 1f;
    }

    public class TjManager
    {
        public static readonly TjManager Instance = new TjManager();
        public void TJCustomEvent(string eventId, string value) => Debug.Log("[Obdatec] event " + eventId + " " + value);
    }

    public class ToastPanel : MonoBehaviour
    {
        public string text;
        public void ShowToast(string message) { text = message; Debug.Log("[Obdatec] toast " + message); }
    }
}
