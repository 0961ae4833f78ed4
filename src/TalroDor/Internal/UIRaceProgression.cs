/*
 * Moves a UI icon along the horizontal line between two reference transforms according to a shared
 * progression value, where 0 is refPos0 and 1 is refPos1. The first OnEnable or OnDisable caches
 * the start position and the gap. OnUpdate then repositions the icon each time it is called, and
 * OnGameManagerStarted rewinds it to the start.
 */
using UnityEngine;

namespace TalroDor.Internal{
public class UIRaceProgression : AAMonoBehaviour
{
	[SerializeField]
	private Transform refPos0;

	[SerializeField]
	private Transform refPos1;

	private bool isFirstEnabled = true;

	private Vector3 distance;

	[SerializeField]
	private GlobalFloat progression;

	[SerializeField]
	private GlobalBool useThisIcon;

	private Vector3 pos0;

	/// <summary>
	/// In play mode the icon is destroyed outright when useThisIcon is false.
	/// </summary>
	private void Awake()
	{
		if (!Application.isPlaying)
		{
			isFirstEnabled = true;
		}
		else if (Application.isPlaying && !useThisIcon.value)
		{
			Object.Destroy(base.gameObject);
		}
	}

	private void Init()
	{
		transform = base.gameObject.transform;
		// Only the x gap is kept, so y and z stay at refPos0's values; for example, x from -100 to
		// 100 with progression 0.25 puts the icon at x = -50.
		distance = (refPos1.localPosition.x - refPos0.localPosition.x) * Vector3.right;
		pos0 = refPos0.localPosition;
	}

	private void OnEnable()
	{
		if (isFirstEnabled)
		{
			Init();
			isFirstEnabled = false;
		}
	}

	private void OnDisable()
	{
		if (isFirstEnabled)
		{
			Init();
			isFirstEnabled = false;
		}
	}

	public void OnGameManagerStarted()
	{
		transform.localPosition = refPos0.localPosition;
		progression.value = 0f;
	}

	public void OnUpdate()
	{
		SetUIPosition();
	}

	private void SetUIPosition()
	{
		transform.localPosition = pos0 + progression.value * distance;
	}
}
}
