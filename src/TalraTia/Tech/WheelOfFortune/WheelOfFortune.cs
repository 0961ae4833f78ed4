/*
 * Grants the wheel's reward and decides whether to offer a video for a multiplier. Complete
 * collects once, and if currency arrived, shows the video button after the collection animation.
 * Finishing the video collects again, multiplied.
 */
using TalraTia.Tech.RVModules;
using TalraTia.Tech.Items;

namespace TalraTia.Tech.WheelOfFortune
{
    public class WheelOfFortune : RVModule
    {
        #region RVModule Callbacks
        public override void OnShow()
        {
            // Ready makes the visual build the slices that the spin lands on.
            base.OnShow();
            State = RVModuleState.Ready;
        }

        public override void Complete()

        {
            // Retrieve the reward after the reward collection animation.
            OnRewardCollected += RewardCollected;
            CollectReward(1);

            // A null receivedContents means nothing was collected, so the handler is removed
            // rather than left waiting.
            if (receivedContents == null)
            {
                OnRewardCollected -= RewardCollected;
            }
        }

        protected override void OnRVCompleted()
        {
            // Retrieve the multiplied reward after the reward collection animation.
            OnRewardCollected += RewardCollected;
            CollectReward(rewardMultiplier);

            buttonHub.Hide();
        }
        #endregion

        private void RewardCollected()
        {
            OnRewardCollected -= RewardCollected;

            // Check if the received contents include a currency.
            var __contentIncludesCurrency = receivedContents.Exists(item => itemManager.GetItem(item.id) is Currency);

            // If the state is already complete or no currency was received, hide the RV, otherwise show the multiplier button.
            if (State == RVModuleState.Complete || !__contentIncludesCurrency)
            {
                StartCoroutine(HideWithDelay(.5f));
            }
            else
            {
                // Setting Complete before showing the button sends the next RewardCollected, after
                // the multiplied collection, into the hide branch.
                State = RVModuleState.Complete;
                DisplayRVButton();
            }
        }
    }
}
