/*
 * Animates one reward object. After a staggered delay it snaps to a start scale, then moves to a
 * target while scaling to an end scale. On completion it credits one diamond or coin, plays a
 * haptic and destroys itself. All timings, scales and haptic choices come from
 * RewardManager.instance, so that instance must exist while Init runs and while the sequence
 * completes.
 */
using UnityEngine;
using DG.Tweening;

namespace AlleRen.Reward
{
    public class GameObject3D : MonoBehaviour
    {
        /// <summary>
        /// Set true by Init and false by DestroyGO3D, so it marks an object whose sequence is still
        /// running.
        /// </summary>
        [HideInInspector] public bool active = false;

        private Sequence sequence;

        private float diamondsSpawnDelay => RewardManager.instance.diamondsSpawnDelay;
        private float diamondsIncrementDelay => RewardManager.instance.diamondsIncrementDelay;
        private float diamondsWaitDelay => RewardManager.instance.diamondsWaitDelay;
        private float diamondsMoveDuration => RewardManager.instance.diamondsMoveDuration;
        private float diamondScaleStart => RewardManager.instance.diamondScaleStart;
        private float diamondScaleEnd => RewardManager.instance.diamondScaleEnd;
        private RewardManager.Haptic diamondHaptic => RewardManager.instance.diamondHaptic;
        private bool dotweenIndependantTimeScale => RewardManager.instance.dotweenIndependantTimeScale;

        /// <summary>
        /// Stops the sequence without running OnComplete, so no reward is credited and the object
        /// is not destroyed.
        /// </summary>
        public void CleanSequence()
        {
            if (sequence != null)
                sequence.Kill();
        }

        public void Init(Vector3 endPos, int index, float diamondsWaitDelayRatio, System.Action callback = null, Color? color = null, RewardManager.Icon iconDestination = RewardManager.Icon.DIAMOND)
        {
            active = true;
            sequence = DOTween.Sequence();
            // The delay staggers objects by index. For example, spawn delay 0.5, increment 0.1,
            // ratio 1 and index 3 give 0.5 + 3 × 0.1 = 0.8 s.
            sequence.Append(transform.DOScale(diamondScaleStart, 0).SetEase(Ease.OutElastic).SetDelay(diamondsSpawnDelay * diamondsWaitDelayRatio + index * diamondsIncrementDelay * diamondsWaitDelayRatio).SetUpdate(dotweenIndependantTimeScale));
            sequence.Append(transform.DOMove(endPos, diamondsMoveDuration, false).SetEase(Ease.InQuad).SetDelay(diamondsWaitDelay * diamondsWaitDelayRatio).SetUpdate(dotweenIndependantTimeScale));
            // Join makes the end-scale tween run alongside the move rather than after it.
            sequence.Join(transform.DOScale(diamondScaleEnd, diamondsMoveDuration).SetEase(Ease.InQuad).SetUpdate(dotweenIndependantTimeScale));
            sequence.OnComplete(() =>
            {
                // Diamonds text is hidden only when a callback is supplied.
                if (callback != null)
                {
                    RewardManager.HideDiamondsText();
                    callback();
                }

                if (iconDestination == RewardManager.Icon.DIAMOND)
                    RewardManager.Add1Diamond(true);
                else
                    RewardManager.Add1Coin();

                DestroyGO3D();
            });
        }

        private void DestroyGO3D()
        {
            // Any haptic value other than these four plays nothing.
            switch (diamondHaptic)
            {
                case RewardManager.Haptic.SELECTION:
                    TalroDor.Internal.HapticHelper.Selection();
                    break;
                case RewardManager.Haptic.LIGHT:
                    TalroDor.Internal.HapticHelper.LightImpact();
                    break;
                case RewardManager.Haptic.MEDIUM:
                    TalroDor.Internal.HapticHelper.MediumImpact();
                    break;
                case RewardManager.Haptic.HEAVY:
                    TalroDor.Internal.HapticHelper.HeavyImpact();
                    break;
            }

            active = false;
            // Killing the sequence before Destroy keeps its tweens from acting on a destroyed
            // transform.
            if (sequence != null)
                sequence.Kill();

            Destroy(gameObject);
        }
    }
}
