/*
 * A free chest plays its opening animation, grants one reward when that animation finishes, and
 * may then offer a rewarded video that grants it again with a multiplier. ChestCallback receives
 * the animation's events: AnimationComplete forwards to completeCallback, and the other methods
 * fire haptic pulses. FreeChest hooks Complete onto completeCallback in Start and removes it in
 * OnDestroy. After each collection, RewardCollected either hides the chest after a delay or shows
 * the video button. A failed or declined video triggers the Delete animation instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
namespace TalraTia.Tech.FreeChest
{
    public class ChestCallback : MonoBehaviour
    {
        public Action completeCallback;

        public void AnimationComplete()
        {
            completeCallback?.Invoke();
        }

        public void EntryHaptic()
        {
            TalroDor.Internal.HapticHelper.HeavyImpact();
        }

        public void OpenHaptic()
        {
            TalroDor.Internal.HapticHelper.Failure();
        }

        public void IdleHaptic()
        {
            TalroDor.Internal.HapticHelper.LightImpact();
        }

        public void SkinGetHaptic()
        {
            TalroDor.Internal.HapticHelper.HeavyImpact();
        }
    }

    public class FreeChest : RVModule
    {
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private ChestCallback animationCallback;

        // Start is called before the first frame update
        protected override void Start()
        {
            animationCallback.completeCallback += Complete;
            base.Start();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void Play()
        {
            base.Play();
            // Play chest animation
            animator.SetTrigger("OpenIt");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            animationCallback.completeCallback -= Complete;
        }

        public override void Complete()
        {
            // The handler is attached before collecting so it runs when OnRewardCollected fires;
            // if receivedContents is still null afterwards, it is detached here because
            // RewardCollected never ran to detach itself.
            OnRewardCollected += RewardCollected;
            CollectReward(1);
            if (receivedContents == null)
            {
                OnRewardCollected -= RewardCollected;
            }
        }

        protected override void OnRVCompleted()
        {
            OnRewardCollected += RewardCollected;
            CollectReward(rewardMultiplier);
            buttonHub.Hide();
        }

        protected override void OnRVFailed()
        {
            animator.SetTrigger("Delete");
        }

        private void RewardCollected()
        {
            OnRewardCollected -= RewardCollected;
            // Example: after the free open grants a currency item, State is not yet Complete, so
            // it becomes Complete and the video button appears; after the video's multiplied
            // collection, State is Complete and the chest hides after 0.5 seconds.
            var isThereCurrency = receivedContents.Exists(item => itemManager.GetItem(item.id) is Currency);
            if (State == RVModuleState.Complete || !isThereCurrency)
            {
                StartCoroutine(HideWithDelay(0.5f));
                return;
            }
            State = RVModuleState.Complete;
            DisplayRVButton();
        }

        public void TurnDownRV()
        {
            // Setting State back to Playing before OnRVFailed plays Delete; the chest then hides
            // after onHideDelay plus another 1.5 seconds.
            State = RVModuleState.Playing;
            OnRVFailed();
            StartCoroutine(WaitAndHideChest());
        }

        IEnumerator WaitAndHideChest()
        {
            yield return new WaitForSeconds(onHideDelay);
            StartCoroutine(HideWithDelay(1.5f));
        }
    }
}
