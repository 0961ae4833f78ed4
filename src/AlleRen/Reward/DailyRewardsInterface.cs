/*
 * The daily reward panel. Each frame it tells its listeners the time left to the next reward
 * (empty when one is due) and shows the claim button when one is. Claiming pays the day's
 * diamonds; close goes back through RewardManager.
 */
using System;
using UnityEngine;

namespace AlleRen.Reward
{
    public class DailyRewardsInterface : RewardManagerElement
    {
        public GameObject buttonClaim;

        public event Action<string> onTimeUpdated;

        public bool isRewardAvailable => DailyRewards.instance.isRewardAvailable;

        void Update()
        {
            TimeSpan left = DailyRewards.instance.timeToNextReward;
            onTimeUpdated?.Invoke(isRewardAvailable ? "" : $"{(int)left.TotalHours:00}:{left.Minutes:00}:{left.Seconds:00}");
            buttonClaim.SetActive(isRewardAvailable);
        }

        public void OnClickedClaim()
        {
            int day = DailyRewards.instance.ClaimPrize();
            if (day > 0)
            {
                RewardManager.ShowDiamonds(true, buttonClaim.transform.position, DailyRewards.instance.GetReward(day).reward);
            }
        }

        public void OnClickedClose()
        {
            RewardManager.CloseDailyReward();
        }
    }
}
