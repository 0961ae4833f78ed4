/*
 * Reuses inactive copies of one prefab instead of creating and destroying them. GetPool builds the
 * pool object and stores the prefab; GetObject hands out the last idle copy or makes a new one,
 * and AddObject takes a copy back. allObjects lists every copy this pool made, while
 * availableObjects holds only idle ones, so a copy in use is in the first list only.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {

	public List<PooledPrefabMonobehavior> availableObjects = new List<PooledPrefabMonobehavior> ();
	private PooledPrefabMonobehavior prefab;
	public List<PooledPrefabMonobehavior> allObjects = new List<PooledPrefabMonobehavior> ();
	/// <summary>
	/// Rises with each new copy; DespawnAll on the prefab resets it to the list size.
	/// </summary>
	public int allObjectCount;
	/// <summary>
	/// Scratch field reused by every GetObject overload and DOInstantiate.
	/// </summary>
	private PooledPrefabMonobehavior _pooledPrefabMonobehavior;
	private int lastAvailableIndex;
	private int lastNotAvailableObject;

	public static ObjectPool GetPool (PooledPrefabMonobehavior prefab, Transform poolParent) {

		GameObject obj;
		if (poolParent is RectTransform) {
			obj = new GameObject (prefab.name + " Pool" , typeof (RectTransform));
		} else {
			obj = new GameObject (prefab.name + " Pool");
		}
		DontDestroyOnLoad (obj);

		ObjectPool pool = obj.AddComponent<ObjectPool> ();
		// UI pools keep their local layout when parented; other pools keep their world position.
		obj.transform.SetParent(poolParent , !(obj.transform is RectTransform));
		pool.prefab = prefab;

		if (Application.isEditor) {
			pool.transform.SetSiblingIndex(0);
		}

		return pool;
	}

	public PooledPrefabMonobehavior GetObject (Transform parent , bool worldPositionStay = false) {

		_pooledPrefabMonobehavior = GetObject ();
		_pooledPrefabMonobehavior.transform.SetParent (parent , worldPositionStay);
		return _pooledPrefabMonobehavior;
	}

	public PooledPrefabMonobehavior GetObject(Vector3 pos) {

		_pooledPrefabMonobehavior = GetObject ();
		_pooledPrefabMonobehavior.transform.position = pos;
		return _pooledPrefabMonobehavior;
	}

	public PooledPrefabMonobehavior GetObject(Quaternion rot) {

		_pooledPrefabMonobehavior = GetObject ();
		_pooledPrefabMonobehavior.transform.rotation = rot;
		return _pooledPrefabMonobehavior;
	}

	public PooledPrefabMonobehavior GetObject(Vector3 pos , Quaternion rot) {

		_pooledPrefabMonobehavior = GetObject ();
		_pooledPrefabMonobehavior.transform.position = pos;
		_pooledPrefabMonobehavior.transform.rotation = rot;
		return _pooledPrefabMonobehavior;
	}

	public PooledPrefabMonobehavior GetObject () {

		// Taking from the end keeps removal cheap and reuses the most recently returned copy.
		lastAvailableIndex = availableObjects.Count - 1;

		//if there is an available object return it
		if (lastAvailableIndex >= 0) {
			_pooledPrefabMonobehavior = availableObjects [lastAvailableIndex];
			//remove it from available objects
			availableObjects.RemoveAt (lastAvailableIndex);
			//set it active
			_pooledPrefabMonobehavior.gameObject.SetActive (true);
		} else {
			// New copies sit under the pool and get Pool set, which ReturnToPool needs to come
			// back here.
			_pooledPrefabMonobehavior = Instantiate (prefab);
			allObjects.Add(_pooledPrefabMonobehavior);
			allObjectCount++;
			_pooledPrefabMonobehavior.transform.SetParent(transform , false);
			_pooledPrefabMonobehavior.Pool = this;
		}

		//inform the object that it has been spawned
		_pooledPrefabMonobehavior.OnSpawned ();

		//return the object
		return _pooledPrefabMonobehavior;
	}

	/// <summary>
	/// Pre-creates a copy straight into the idle list without calling OnSpawned; it keeps the
	/// prefab's active state.
	/// </summary>
	public void DOInstantiate () {

		_pooledPrefabMonobehavior = Instantiate (prefab);
		_pooledPrefabMonobehavior.transform.SetParent (transform, false);
		allObjects.Add (_pooledPrefabMonobehavior);
		allObjectCount++;
		availableObjects.Add (_pooledPrefabMonobehavior);
		_pooledPrefabMonobehavior.Pool = this;
	}

	/// <summary>
	/// Deactivates before reparenting and calls OnDespawned before listing the copy as idle; UI
	/// copies keep their local layout.
	/// </summary>
	public void AddObject(PooledPrefabMonobehavior obj)
	{
		//deactivate this object
		obj.gameObject.SetActive(false);

		//reattach it to the parent object
		obj.transform.SetParent(transform , !(obj.transform is RectTransform));

		//inform the object that it has been despawned
		obj.OnDespawned();

		//add it to the list of available objects
		availableObjects.Add(obj);
	}
}
