/*
 * Animates one reward coin. It pops in, holds for a staggered time, then flies to a target while
 * shrinking, and it spins every frame while active. All timings, scales and the haptic choice are
 * read live from RewardManager.instance, so changing them there affects coins already in flight.
 * On arrival it adds one coin, plays the chosen haptic and hands itself back through
 * RewardManager.DespawnCoin. A coin given a callback first hides the diamonds text and runs that
 * callback.
 */
using System;
using TalroDor.Internal;
using DG.Tweening;
using UnityEngine;

namespace AlleRen.Reward {

public class Coin : MonoBehaviour {

    [HideInInspector] public bool active;

    private Tweener tween;

    private Sequence sequence;

#region GET_MANAGER_VALUES

    private float coinRotationSpeed { get { return RewardManager.instance.coinRotationSpeed; } }

    private float coinSpawnDuration { get { return RewardManager.instance.coinSpawnDuration; } }

    private float coinIncrementDelay { get { return RewardManager.instance.coinIncrementDelay; } }

    private float coinWaitDuration { get { return RewardManager.instance.coinWaitDuration; } }

    private float coinMoveDuration { get { return RewardManager.instance.coinMoveDuration; } }

    private float coinScaleStart { get { return RewardManager.instance.coinScaleStart; } }

    private float coinScaleEnd { get { return RewardManager.instance.coinScaleEnd; } }

    private RewardManager.Haptic coinHaptic { get { return RewardManager.instance.coinHaptic; } }

    private bool dotweenIndependantTimeScale { get { return RewardManager.instance.dotweenIndependantTimeScale; } }

#endregion

    /// <summary>
    /// Kill skips OnComplete here, so a coin cleaned this way neither adds a coin nor despawns
    /// itself.
    /// </summary>
    public void CleanSequence() {
        sequence?.Kill();
    }

    /// <summary>
    /// index staggers the hold step. With coinWaitDuration 0.5 and coinIncrementDelay 0.05, coin 4
    /// holds for 0.5 + 4 × 0.05 = 0.7 s, so the coins leave one after another.
    /// </summary>
    public void Init(Vector3 endPos, int index, Action callback = null) {
        active = true;
        transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0f, 360f), 0);
        transform.localScale = Vector3.one * 0.2f;

        sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(coinScaleStart, coinSpawnDuration).SetEase(Ease.OutElastic).SetUpdate(dotweenIndependantTimeScale));
        // Tweening local x to its current value moves nothing; it only keeps the coin still for
        // the staggered time.
        sequence.Append(transform.DOLocalMoveX(transform.localPosition.x, coinWaitDuration + coinIncrementDelay * index, false).SetUpdate(dotweenIndependantTimeScale));
        sequence.Append(transform.DOMove(endPos, coinMoveDuration, false).SetEase(Ease.InQuad).SetUpdate(dotweenIndependantTimeScale));
        // Join runs the shrink at the same time as the flight instead of after it.
        sequence.Join(transform.DOScale(coinScaleEnd, coinMoveDuration).SetEase(Ease.InQuad).SetUpdate(dotweenIndependantTimeScale));
        sequence.OnComplete(() => {
            if (callback != null) {
                RewardManager.HideDiamondsText();
                callback.Invoke();
            }
            DestroyCoin();
        });
    }

    private void DestroyCoin() {
        RewardManager.Add1Coin();
        switch (coinHaptic) {
            case RewardManager.Haptic.SELECTION: HapticHelper.Selection(); break;
            case RewardManager.Haptic.LIGHT: HapticHelper.LightImpact(); break;
            case RewardManager.Haptic.MEDIUM: HapticHelper.MediumImpact(); break;
            case RewardManager.Haptic.HEAVY: HapticHelper.HeavyImpact(); break;
            case RewardManager.Haptic.NONE: break;
        }
        active = false;
        sequence?.Kill();
        RewardManager.DespawnCoin(this);
    }

    private void Update() {
        if (!active) {
            return;
        }
        // Adds coinRotationSpeed degrees per frame, not per second, and resets x and z tilt to
        // zero each time.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + coinRotationSpeed, 0);
    }

}

}
