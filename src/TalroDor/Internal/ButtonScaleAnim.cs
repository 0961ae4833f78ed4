/*
 * Makes the object pulse in a loop while it is enabled. Whichever of Awake, OnEnable or OnDisable
 * runs first caches the resting scale. OnEnable then starts an endless yoyo tween, and OnDisable
 * stops it and restores that scale.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal{
public class ButtonScaleAnim : AAMonoBehaviour
{
	private bool isFirstEnabled = true;

	[SerializeField]
	private float scaleTo = 0.95f;

	private Vector3 defaultScale;

	private void Awake()
	{
		if (isFirstEnabled)
		{
			Init();
			isFirstEnabled = false;
		}
	}

	private void Init()
	{
		transform = base.gameObject.transform;
		defaultScale = transform.localScale;
	}

	private void OnEnable()
	{
		if (isFirstEnabled)
		{
			Init();
			isFirstEnabled = false;
		}
		// Killing leftover tweens and resetting the scale first means re-enabling never compounds
		// scales; each 0.3 s leg goes, for example, 1 → 0.95 → 1.
		transform.DOKill();
		transform.localScale = defaultScale;
		transform.DOScale(defaultScale * scaleTo, 0.3f).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnDisable()
	{
		if (isFirstEnabled)
		{
			Init();
			isFirstEnabled = false;
		}
		transform.DOKill();
		transform.localScale = defaultScale;
	}
}
}
