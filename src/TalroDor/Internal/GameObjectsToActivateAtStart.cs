/*
 * At Start, activates every listed GameObject; execution order -5 runs this Start before scripts
 * left at the default order 0.
 */
using UnityEngine;

namespace TalroDor.Internal{
[DefaultExecutionOrder(-5)]
public class GameObjectsToActivateAtStart : MonoBehaviour
{
	[SerializeField]
	private GameObject[] toActivate;

	private void Start()
	{
		GameObject[] array = toActivate;
		foreach (GameObject gameObject in array)
		{
			gameObject.gameObject.SetActive(value: true);
		}
	}
}
}
