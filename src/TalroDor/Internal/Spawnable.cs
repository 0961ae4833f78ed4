/*
 * Generic spawner that places pooled copies of a prefab at configured local positions under
 * itself. Awake sets up the prefab's pool under AAPoolManager, and Start spawns one instance per
 * position. The main-scene-reload handlers return the instances through the prefab's DespawnAll.
 */
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal.SOEvent;
using UnityEngine;

namespace TalroDor.Internal{
[RequireComponent(typeof(AAGameEventListener_OnMainSceneWillBeReloaded))]
public class Spawnable<T> : AAMonoBehaviour where T : PooledPrefabMonobehavior
{
	[SerializeField]
	private T prefab;

	[SerializeField]
	private List<Vector3> localPositions;

	[SerializeField]
	private List<T> spawnedList;

	/// <summary>
	/// The pool must be initialised here, before Start's SpawnAll asks it for instances.
	/// </summary>
	protected virtual void Awake()
	{
		spawnedList = new List<T>();
		prefab.InitPool(AAPoolManager.instance.transform);
	}

	protected virtual void Start()
	{
		SpawnAll();
	}

	public virtual void SpawnAll()
	{
		spawnedList = new List<T>();
		foreach (Vector3 localPosition in localPositions)
		{
			spawnedList.Add(Spawn(localPosition));
		}
	}

	public virtual void MainSceneWillBeReloaded()
	{
		DespawnAll();
	}

	public virtual void AAGameEvent_MainSceneWillBeReloaded()
	{
		DespawnAll();
	}

	/// <summary>
	/// Reparenting comes before setting localPosition, so the offset is relative to this spawner;
	/// for example, (0,2,0) lands two units above it in its local space.
	/// </summary>
	public virtual T Spawn(Vector3 localPosition)
	{
		T val = prefab.GetPooledInstance<T>();
		val.transform.SetParent(transform);
		val.transform.localPosition = localPosition;
		val.gameObject.SetActive(value: true);
		return val;
	}

	protected virtual void DespawnAll()
	{
		prefab.DespawnAll();
	}
}
}
