/*
 * The daily reward calendar: one reward a calendar day, the days taken in turn and started over
 * after the last one. The last claim's date and day are saved. A claim raises onClaimPrize(day).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleRen.Reward
{
    public class DailyRewards : MonoBehaviour
    {
        public static DailyRewards instance;

        public delegate void OnClaimPrize(int day);
        public OnClaimPrize onClaimPrize;

        public List<Reward> rewards;

        DateTime lastClaim => new DateTime(long.Parse(PlayerPrefs.GetString("DAILY_REWARD_LAST_CLAIM", "0")));

        public bool isRewardAvailable => DateTime.Now.Date > lastClaim.Date;

        public TimeSpan timeToNextReward => lastClaim.Date.AddDays(1) - DateTime.Now;

        void Awake()
        {
            instance = this;
        }

        public Reward GetReward(int day)
        {
            return rewards[day - 1];
        }

        /// <summary>Claims today's reward; returns its day (1 = first), 0 when none is due.</summary>
        public int ClaimPrize()
        {
            if (!isRewardAvailable) return 0;
            int day = PlayerPrefs.GetInt("DAILY_REWARD_DAY", 0) % rewards.Count + 1;
            PlayerPrefs.SetInt("DAILY_REWARD_DAY", day);
            PlayerPrefs.SetString("DAILY_REWARD_LAST_CLAIM", DateTime.Now.Ticks.ToString());
            onClaimPrize?.Invoke(day);
            return day;
        }
    }
}
