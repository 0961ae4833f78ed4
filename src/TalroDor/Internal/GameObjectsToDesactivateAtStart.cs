/*
 * At Start, deactivates every listed GameObject; execution order -5 runs this Start before scripts
 * left at the default order 0.
 */
using UnityEngine;

namespace TalroDor.Internal{
[DefaultExecutionOrder(-5)]
public class GameObjectsToDesactivateAtStart : MonoBehaviour
{
	[SerializeField]
	private GameObject[] toDesactivate;

	private void Start()
	{
		GameObject[] array = toDesactivate;
		foreach (GameObject gameObject in array)
		{
			gameObject.gameObject.SetActive(value: false);
		}
	}
}
}
