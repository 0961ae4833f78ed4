/*
 * Keeps a running total of claimed daily rewards. While enabled, it listens to
 * DailyRewards.onClaimPrize; on each claim it adds that day's reward to the PlayerPrefs integer
 * MY_REWARD_KEY and saves at once.
 */
using AlleRen.Reward;
using UnityEngine;

public class IntegrationDailyRewards : MonoBehaviour {
    #region Old methods
    void OnEnable()
    {
        DailyRewards.instance.onClaimPrize += OnClaimPrizeDailyRewards;
    }

    void OnDisable()
    {
        DailyRewards.instance.onClaimPrize -= OnClaimPrizeDailyRewards;
    }

    public void OnClaimPrizeDailyRewards(int day)
    {
        Reward entry = DailyRewards.instance.GetReward(day);
        print(entry.unit);
        print(entry.reward);
        int totalValue = PlayerPrefs.GetInt("MY_REWARD_KEY", 0);
        totalValue += entry.reward;
        PlayerPrefs.SetInt("MY_REWARD_KEY", totalValue);
        PlayerPrefs.Save();
    }
    #endregion

}
