/*
 * Animates one pooled reward diamond: it scales in after a staggered delay, then flies to a target
 * point while scaling to its end size, with a sound as the flight starts. Every timing, scale and
 * haptic setting is read live from the RewardManager instance, so that instance must exist before
 * Init runs. When the flight ends, the diamond adds one to the count, runs the callback if one was
 * given, plays the chosen vibration and hands itself back to the manager.
 */
using UnityEngine;
using System;
using DG.Tweening;
using TalroDor.Internal;

namespace AlleRen.Reward
{
	public class Diamond : MonoBehaviour
	{
		[HideInInspector]
		public bool active;

		Sequence sequence;

		private float diamondsSpawnDelay => RewardManager.instance.diamondsSpawnDelay;
		private float diamondsIncrementDelay => RewardManager.instance.diamondsIncrementDelay;
		private float diamondsWaitDelay => RewardManager.instance.diamondsWaitDelay;
		private float diamondsMoveDuration => RewardManager.instance.diamondsMoveDuration;
		private float diamondScaleStart => RewardManager.instance.diamondScaleStart;
		private float diamondScaleEnd => RewardManager.instance.diamondScaleEnd;
		private RewardManager.Haptic diamondHaptic => RewardManager.instance.diamondHaptic;
		private bool dotweenIndependantTimeScale => RewardManager.instance.dotweenIndependantTimeScale;

		public void Init(Vector3 endPos, int index, float diamondsWaitDelayRatio, Action callback = null, Color? color = null) // color must be named param
		{
			// Killing any running sequence first stops two tweens from fighting over the transform
			// of a reused diamond.
			sequence?.Kill();

			active = true;
			sequence = DOTween.Sequence();
			// Example: spawn delay 0.1, increment 0.05, ratio 1 and index 3 give 0.1 + 0.15 = 0.25
			// seconds, so the diamonds appear one after another.
			sequence.Append(
				transform.DOScale(diamondScaleStart, 0.2f)
					.SetEase(Ease.OutElastic)
					.SetDelay((diamondsSpawnDelay * diamondsWaitDelayRatio) + (index * diamondsIncrementDelay * diamondsWaitDelayRatio))
					.SetUpdate(dotweenIndependantTimeScale));

			sequence.Append(
				transform.DOMove(endPos, diamondsMoveDuration, false)
					.OnStart(() => {
						TalroDor.Internal.Sound.SoundManager.PlayDiamondFX();
					})
					.SetEase(Ease.InQuad)
					.SetDelay(AARandom.RandomRange(0.0f, 0.15f) + (diamondsWaitDelay * diamondsWaitDelayRatio))
					.SetUpdate(dotweenIndependantTimeScale));
			// Join runs the end scale at the same time as the move, not after it.
			sequence.Join(
				transform.DOScale(diamondScaleEnd, diamondsMoveDuration)
					.SetEase(Ease.InQuad)
					.SetUpdate(dotweenIndependantTimeScale));
			sequence.OnComplete(() => DestroyDiamond(callback));
		}

		private void DestroyDiamond(Action callback = null)
		{
			RewardManager.Add1Diamond(true);

			// Only diamonds given a callback hide the text.
			if (callback != null)
			{
				RewardManager.HideDiamondsText();
				callback();
			}

			switch (diamondHaptic)
			{
				case RewardManager.Haptic.SELECTION:
					HapticHelper.Selection();
					break;
				case RewardManager.Haptic.LIGHT:
					HapticHelper.LightImpact();
					break;
				case RewardManager.Haptic.MEDIUM:
					HapticHelper.MediumImpact();
					break;
				case RewardManager.Haptic.HEAVY:
					HapticHelper.HeavyImpact();
					break;
				case RewardManager.Haptic.NONE:
					break;
			}

			active = false;
			sequence?.Kill();
			RewardManager.DespawnDiamond(this);
		}
	}
}
