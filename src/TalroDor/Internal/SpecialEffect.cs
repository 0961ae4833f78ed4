/*
 * Hides its GameObject on enable when the shared isOldDevice flag is true; if no flag is assigned,
 * Awake disables this component.
 */
using UnityEngine;

namespace TalroDor.Internal{
public class SpecialEffect : MonoBehaviour
{
	[SerializeField]
	private GlobalBool isOldDevice;

	private void Awake()
	{
		if (isOldDevice == null)
		{
			base.enabled = false;
		}
	}

	private void OnEnable()
	{
		if (isOldDevice.value)
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
}
