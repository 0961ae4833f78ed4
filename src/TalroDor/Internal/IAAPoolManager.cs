/*
 * Persists across scene loads and, in Awake, resets its transform to the origin with no rotation
 * and unit scale. The despawn methods are empty virtual hooks for subclasses to override.
 */
using UnityEngine;
namespace TalroDor.Internal
{
    public class IAAPoolManager : MonoBehaviour
    {
        public virtual void Awake()
        {
            DontDestroyOnLoad(gameObject);
            transform.position = Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        public virtual void DespawnAll()
        {
        }

        public virtual void Despawn(Transform t)
        {
        }
    }
}
