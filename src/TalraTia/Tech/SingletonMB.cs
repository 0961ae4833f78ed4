/*
 * Lazy scene singleton: Instance is the object of that type in the scene, else a new GameObject
 * carrying one. Subclasses declare their own Awake/OnEnable; the base needs none.
 */
using UnityEngine;

namespace TalraTia.Tech {
  public abstract class SingletonMB<S> : MonoBehaviour where S : MonoBehaviour {
    private static S instance;

    public static S Instance {
      get {
        if (instance == null) {
          instance = FindObjectOfType<S>();
          if (instance == null) {
            instance = new GameObject(typeof(S).Name).AddComponent<S>();
          }
        }

        return instance;
      }
    }
  }
}
