/*
 * Gives each prefab its own ObjectPool and hands out, recalls and returns copies through it.
 * InitPool must run on the prefab before any GetPooledInstance call; it builds the pool and can
 * pre-create prepoolTotal copies, at once or spread over frames, then returns them so they start
 * idle. Copies find their way back through Pool, and destroyed ones are dropped from the pool
 * lists after each scene unload.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PooledPrefabMonobehavior : PrefabMonoBehavior {
    public int prepoolTotal;
    public int frameBetweenSpawn;
    public int numOfInstanceWithNoWait;
    
    /// <summary>
    /// Set only on copies that ObjectPool creates, so it stays null elsewhere.
    /// </summary>
    public ObjectPool Pool { get; set; }
    /// <summary>
    /// Once InitPool sets this, later InitPool calls return at once.
    /// </summary>
    public ObjectPool poolInstanceForPrefab;

    public void InitPool(Transform allPoolParent = null) {
        if (poolInstanceForPrefab)
            return;
        
        poolInstanceForPrefab = ObjectPool.GetPool(this, allPoolParent);

        if (prepoolTotal > 0) {
            if (frameBetweenSpawn > 0) {
                StaticCoroutine.DoCoroutine(COInitPool());
            } else {
                // All copies are taken before any is returned; returning each at once would make
                // GetObject reuse a single copy.
                var objs = new List<PooledPrefabMonobehavior>();
                    
                for (int i = 0; i < prepoolTotal; i++) {
                    objs.Add(poolInstanceForPrefab.GetObject());
                }
                
                for (int i = 0; i < prepoolTotal; i++) {
                    objs[i].ReturnToPool();
                }
            }
        }
        
        // Important dor it needs to be called everytime new scene is loaded because the scene contains all the instances of pool
        SceneManager.sceneUnloaded += SceneManagerOnsceneUnloaded;
    }

    private void SceneManagerOnsceneUnloaded(Scene arg0) {
        // Copies destroyed with the unloaded scene compare equal to null, so filtering them keeps
        // GetObject from handing out a dead copy.
        poolInstanceForPrefab.allObjects = poolInstanceForPrefab.allObjects.Where(p => p != null).ToList();
        poolInstanceForPrefab.availableObjects = poolInstanceForPrefab.availableObjects.Where(p => p != null).ToList();
    }

    public IEnumerator COInitPool() {

        var objs = new List<PooledPrefabMonobehavior>();

        for (int i = 0; i < prepoolTotal; i++) {
            objs.Add(poolInstanceForPrefab.GetObject());
            // With numOfInstanceWithNoWait 2 and frameBetweenSpawn 3, copies 0 to 3 are made in
            // one frame, then each later copy comes three frames after the one before it.
            if (i > numOfInstanceWithNoWait) {
                for (int j = 0; j < frameBetweenSpawn; j++) {
                    yield return null;
                }
            }
        }

        for (int i = 0; i < prepoolTotal; i++) {
            objs[i].ReturnToPool();
        }

        yield return null;
    }

    public T GetPooledInstance<T>(Transform parent, bool worldPositionStay = false) where T : PooledPrefabMonobehavior {
        // A T that does not match the pooled component type throws InvalidCastException.
        return (T) poolInstanceForPrefab.GetObject(parent , worldPositionStay);
    }

    public T GetPooledInstance<T>() where T : PooledPrefabMonobehavior{
        return (T) poolInstanceForPrefab.GetObject();
    }
    
    public T GetPooledInstance<T>(Vector3 pos) where T : PooledPrefabMonobehavior{
        return (T) poolInstanceForPrefab.GetObject(pos);
    }
    
    public T GetPooledInstance<T>(Quaternion rotation) where T : PooledPrefabMonobehavior{
        return (T) poolInstanceForPrefab.GetObject(rotation);
    }
    
    public T GetPooledInstance<T>(Vector3 pos , Quaternion rotation) where T : PooledPrefabMonobehavior{
        return (T) poolInstanceForPrefab.GetObject(pos , rotation);
    }

    public List<PooledPrefabMonobehavior> GetAllObjects() {
        // Callers get a copy of the list, so changing it leaves the pool untouched.
        return new List<PooledPrefabMonobehavior> (poolInstanceForPrefab.allObjects);
    }
    
    public void DespawnAll() {
        poolInstanceForPrefab.allObjects = poolInstanceForPrefab.allObjects.Where(p => p != null).ToList();
        poolInstanceForPrefab.availableObjects = poolInstanceForPrefab.availableObjects.Where(p => p != null).ToList();

        poolInstanceForPrefab.allObjectCount = poolInstanceForPrefab.allObjects.Count;
        for (int i = 0 ; i < poolInstanceForPrefab.allObjectCount; i++) {
            // Only active copies are returned, so idle ones are not added to availableObjects
            // twice.
            if (poolInstanceForPrefab.allObjects[i].gameObject != null && poolInstanceForPrefab.allObjects[i].gameObject.activeInHierarchy) {
                poolInstanceForPrefab.allObjects[i].ReturnToPool();
            }
        }
    }

    public void ReturnToPool () {
        // Objects with no Pool are destroyed instead of reused.
        if (Pool) {
            Pool.AddObject(this);
        } else {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// OnSpawned runs on every hand-out from GetObject; OnDespawned runs when AddObject takes a
    /// copy back.
    /// </summary>
    public virtual void OnSpawned () { }

    public virtual void OnDespawned() {
     
    }
}
