/*
 * On Awake, stores the serialized GameObject in the assigned GlobalGameObject's value, so code
 * reading that holder can reach it.
 */
using UnityEngine;

namespace TalroDor.Internal{
public class DORefGameObjectInGlobalGameOject : MonoBehaviour
{
	[SerializeField]
	private GameObject gameObjectToRegInGlobalGameObject;

	[SerializeField]
	private GlobalGameObject globalGO;

	private void Awake()
	{
		globalGO.value = gameObjectToRegInGlobalGameObject;
	}
}
}
