/*
 * A ScriptableObject that holds the daily reward cycle: a base value, a daily increase, a claim
 * multiplier and an ordered list of DailyReward entries, one for each cycle day. When remote
 * configs are enabled, Initialize overwrites these values from the server and rebuilds the list,
 * keeping the collected flags by position. The login day is a counter stored in BinaryPrefs. Day
 * lookups wrap it onto the list with (day - 1) % NumberOfDays. Initialize must run before
 * GetDailyReward, because it sets the manager references that the lookup uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tech.Utils;
using TalraTia.Tool.Shop;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tool.DailyReward {
    [CreateAssetMenu(fileName = "CycleData", menuName = "TalraTia/Daily Reward/Cycle Data")]
    public class CycleData : ScriptableObject {
        const string CurrentLoginDayKey = "CycleData_CurrentLoginDay";

        public double baseValue;
        public double dailyIncreaseValue;
        public int claimMultiplier;

        [SerializeField] List<DailyReward> dailyRewards;
        public SubCategorySkinData subCategory;
        public Currency mainCurrency;

        ItemManager itemManager;
        CurrencyManager currencyManager;
        Shop.Shop shop;
        TimeManager timeManager;

        public int NumberOfDays => dailyRewards.Count;

        /// <summary>
        /// Read from BinaryPrefs on every access; nothing is cached.
        /// </summary>
        public int CurrentLoginDay => BinaryPrefs.GetInt(CurrentLoginDayKey);

        /// <summary>
        /// The day number just before the current cycle's first day: with 7 days, login day 9 gives
        /// floor(8/7)*7 = 7, so the popup lists days 8 to 14; login day 0 gives -7.
        /// </summary>
        public int CycleBaseQuantity => (int) Math.Floor((double) (CurrentLoginDay - 1) / NumberOfDays) * NumberOfDays;

        /// <summary>
        /// Unity calls Reset in the editor when the asset is created or reset; the defaults match
        /// those of CycleDataServer.
        /// </summary>
        void Reset() {
            baseValue = 30;
            dailyIncreaseValue = 30;
            claimMultiplier = 3;
            subCategory = null;
            dailyRewards = new List<DailyReward>();
            mainCurrency = null;

            if (currencyManager == null) {
                currencyManager = CurrencyManager.Instance;
            }

            if (currencyManager != null) {
                mainCurrency = currencyManager.MainCurrency;
            }
        }

        public void Initialize(CycleDataServer _cycleDataServer) {
            itemManager = ItemManager.Instance;
            shop = Shop.Shop.Instance;
            currencyManager = CurrencyManager.Instance;
            timeManager = TimeManager.Instance;
            LoadFromServer(_cycleDataServer);
        }

        /// <summary>
        /// Scalar and asset values are replaced only when a server object arrived, but the reward
        /// list is reloaded either way; an id with no matching asset leaves subCategory or
        /// mainCurrency null.
        /// </summary>
        void LoadFromServer(CycleDataServer _cycleDataServer) {
            if (!DalmevanTuneSettings.Data.IsRemoteConfigsEnable) {
                return;
            }

            if (_cycleDataServer != null) {
                baseValue = _cycleDataServer.baseValue;
                dailyIncreaseValue = _cycleDataServer.dailyIncreaseValue;
                claimMultiplier = _cycleDataServer.claimMultiplier;

                subCategory = Resources.LoadAll<SubCategorySkinData>("Data")
                    .FirstOrDefault(x => x.id == _cycleDataServer.subCategorySkinDataId);

                mainCurrency = Resources.LoadAll<Currency>("Data")
                    .FirstOrDefault(x => x.id == _cycleDataServer.currencyId);
            }

            LoadDailyRewardsFromServer();
        }

        void LoadDailyRewardsFromServer() {
            if (!DalmevanTuneSettings.Data.IsRemoteConfigsEnable) {
                return;
            }

            List<DailyRewardServer> dailyRewardServers = RemoteConfigManager.Instance.GetSubclassesItems<DailyRewardServer>();

            // An empty or missing server list keeps the rewards set in the inspector.
            if (dailyRewardServers == null || dailyRewardServers.Count == 0) {
                return;
            }

            // Collected flags carry over by index: the n-th non-null server entry takes the flag
            // of the n-th previous entry, and skipped null entries use no index.
            List<DailyReward> previousRewards = dailyRewards;
            dailyRewards = new List<DailyReward>();

            for (int i = 0; i < dailyRewardServers.Count; i++) {
                DailyRewardServer dayServer = dailyRewardServers[i];

                if (dayServer != null) {
                    DailyReward dailyReward = new DailyReward();
                    dailyReward.Initialize(dayServer);

                    if (previousRewards != null && dailyRewards.Count < previousRewards.Count && previousRewards[dailyRewards.Count] != null) {
                        dailyReward.hasBeenCollected = previousRewards[dailyRewards.Count].hasBeenCollected;
                    }

                    dailyRewards.Add(dailyReward);
                }
            }
        }

        /// <summary>
        /// On day 1 only the second session counts, on later days only the first: install session 1
        /// leaves 0, session 2 gives 1, and the first session of day 2 gives 2.
        /// </summary>
        public static void IncreaseCurrentLoginDay() {
            TimeManager timeManager = TimeManager.Instance;

            if (timeManager.DayCount == 1) {
                if (timeManager.DailySessionCount == 2) {
                    BinaryPrefs.SetInt(CurrentLoginDayKey, BinaryPrefs.GetInt(CurrentLoginDayKey) + 1);
                }
            } else if (timeManager.DailySessionCount == 1) {
                BinaryPrefs.SetInt(CurrentLoginDayKey, BinaryPrefs.GetInt(CurrentLoginDayKey) + 1);
            }
        }

        public static void ResetCurrentLoginDay() {
            BinaryPrefs.DeleteKey(CurrentLoginDayKey);
        }

        public void ResetHasBeenCollectedValues() {
            foreach (DailyReward dailyReward in dailyRewards) {
                dailyReward.hasBeenCollected = false;
            }
        }

        public void ResetCycle() {
            // Clears the flags in the first session of a day that starts a cycle: with 7 days,
            // login days 1, 8, 15 and so on.
            if (timeManager.DailySessionCount <= 1 && (CurrentLoginDay - 1) % NumberOfDays == 0) {
                ResetHasBeenCollectedValues();
            }
        }

        public DailyReward GetDailyReward() {
            return GetDailyReward(CurrentLoginDay);
        }

        /// <summary>
        /// The amount comes from RewardAlgorithm.BasicCalcul, times the entry's multiplier. The
        /// reward defaults to the main currency, or uses the entry's own currency item. A skin
        /// entry gives one skin, taken from the shop when the configured one is missing or already
        /// collected.
        /// </summary>
        public DailyReward GetDailyReward(int _currentDay) {
            double value = RewardAlgorithm.BasicCalcul(baseValue, dailyIncreaseValue, NumberOfDays, _currentDay);

            if (NumberOfDays > 0 && _currentDay > 0) {
                // Wraps the day onto the list: day 9 with 7 entries uses index 1.
                DailyReward dailyReward = dailyRewards[(_currentDay - 1) % NumberOfDays];

                if (dailyReward != null && dailyReward.reward != null) {
                    value *= dailyReward.multiplier;
                    Item item = itemManager.GetItem(dailyReward.reward.contents[0].id);

                    PackContent pack = new PackContent {
                        id = mainCurrency.id, amount = value > 1 ? (int) value : 1
                    };

                    if (!dailyReward.isSkinReward) {
                        if (item is Currency) {
                            pack.id = item.id;
                            pack.amount = value > 1 ? (int) value : 1;
                        }
                    } else {
                        Skin skin = item as Skin;

                        if (skin == null || skin.IsCollected) {
                            skin = shop.GetSkin(subCategory);
                        }

                        if (skin != null) {
                            pack.id = skin.id;
                            pack.amount = 1;
                        }
                    }

                    // Overwrites the Reward's first content in place, so later calls and
                    // GetCurrentItem look up the id written here.
                    dailyReward.reward.contents[0] = pack;
                    return dailyReward;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when there is no reward for today.
        /// </summary>
        public Item GetCurrentItem() {
            DailyReward dailyReward = GetDailyReward();
            Item item = null;

            if (dailyReward != null) {
                item = itemManager.GetItem(dailyReward.reward.contents[0].id);
            }

            return item;
        }
    }

    /// <summary>
    /// One cycle day, editable in the inspector; hasBeenCollected is kept only on this object and
    /// is not written to BinaryPrefs by this code.
    /// </summary>
    [Serializable]
    public class DailyReward {
        public Reward reward;
        public bool isSkinReward = false;
        public float multiplier = 1;
        public bool hasBeenCollected = false;

        public void Initialize(DailyRewardServer _dailyRewardServer) {
            // Reward stays null when no asset matches, and GetDailyReward then returns null for
            // that day.
            reward = Resources.LoadAll<Reward>("data")
                .FirstOrDefault(x => x.id == _dailyRewardServer.rewardId);

            isSkinReward = _dailyRewardServer.isSkinReward;
            multiplier = _dailyRewardServer.multiplier;
        }
    }

    /// <summary>
    /// Server payload for the cycle; unless the ids are changed from int.MinValue, the asset
    /// lookups in LoadFromServer match only an asset with that id.
    /// </summary>
    public class CycleDataServer {
        public double baseValue = 30;
        public double dailyIncreaseValue = 30;
        public int claimMultiplier = 3;

        public int subCategorySkinDataId = int.MinValue;
        public int currencyId = int.MinValue;
    }

    public class DailyRewardServer {
        public int rewardId = int.MinValue;
        public bool isSkinReward = false;
        public float multiplier = 1;
    }
}
