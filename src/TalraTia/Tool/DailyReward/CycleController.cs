/*
 * Runs the daily reward cycle from a scene object. Once remote config has finished, or reported
 * itself disabled, Initialize takes the optional server values into the CycleData asset, advances
 * the stored login day, clears the collected flags when a new cycle starts, and then shows or
 * hides the CyclePopup. Every collection path ends in CollectMultiplied. It marks today's reward
 * as collected, grants it either directly or through the popup, and raises the itemCollected and
 * packCollected analytics events. NextDay and ResetDay move the day state forward or clear it.
 */
using UnityEngine;
using Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tool.DailyReward {
    // The purpose of this class is to expose some tools to handle cycles
    // to exploit them effectively in all situations
    public class CycleController : AnalyticsMonoBehaviour, IMetaCollectorAnalytics {
        public CycleData cycleData;
        public CyclePopup cyclePopup;
        public bool displayAtStart = true;

        // [META_COLLECTOR]
        public event PackEvent packCollected;
        public event ItemCollectEvent itemCollected;

        TimeManager timeManager;

        void Start() {
            // Initialize is passed as the remote config callback; when remote configs are disabled
            // it runs at once with a message in _error, which it ignores.
            RemoteConfigHelper.SubscribeAndInit(Initialize);
        }

        public void Initialize(string _error = "") {
            if (timeManager == null) {
                timeManager = TimeManager.Instance;
            }

            CycleDataServer cycleDataServer = null;

            if (DalmevanTuneSettings.Data.IsRemoteConfigsEnable) {
                cycleDataServer = RemoteConfigManager.Instance.GetItem<CycleDataServer>();
            }

            cycleData.Initialize(cycleDataServer);

            // Must come before ResetCycle and GetDailyReward, because both read the stored login
            // day this call may advance.
            CycleData.IncreaseCurrentLoginDay();

            // While no login day has been counted (0), the cycle reset is skipped.
            if (cycleData.CurrentLoginDay > 0) {
                cycleData.ResetCycle();
            }

            if (cyclePopup) {
                cyclePopup.Initialize();

                DailyReward dailyReward = cycleData.GetDailyReward();

                // GetDailyReward returns null for login day 0 or an empty reward list, so in those
                // cases the popup is hidden.
                if (displayAtStart && dailyReward != null && !dailyReward.hasBeenCollected) {
                    DisplayPopup();
                } else {
                    HidePopup();
                }
            }
        }

        public void DisplayPopup() {
            if (cyclePopup) {
                cyclePopup.Show();
            }
        }

        public void HidePopup() {
            if (cyclePopup) {
                cyclePopup.Hide();
            }
        }

        // Give instantly the reward
        public void CollectInstant() {
            CollectMultiplied(1, true);
        }

        // Collect the reward
        public void Collect() {
            CollectMultiplied(1);
        }

        /// <summary>
        /// The multiplier applies only to the first pack content; the double is truncated when
        /// granted, e.g. 30 with a multiplier of 3 gives 90.
        /// </summary>
        public void CollectMultiplied(float _multiplier, bool _instant = false) {
            DailyReward dailyReward = cycleData.GetDailyReward();

            if (!dailyReward.hasBeenCollected) {
                Item item = ItemManager.Instance.GetItem(dailyReward.reward.contents[0].id);
                double amount = dailyReward.reward.contents[0].amount * _multiplier;
                // The flag is set before granting, so a second call on the same day takes the
                // HidePopup branch.
                dailyReward.hasBeenCollected = true;

                if (_instant) {
                    item.Collect((int) amount);
                    itemCollected?.Invoke(item.id, dailyReward.reward.id, ((Object) item).name, (int) amount,
                        "DailyReward");
                    packCollected?.Invoke(dailyReward.reward.id, ((Object) dailyReward.reward).name,
                        "DailyReward");
                } else {
                    // Skins are granted here and shown in the claimer; other items are credited by
                    // the popup's animation, chunk by chunk, so item.Collect is not called for
                    // them here.
                    if (item is Skin) {
                        item.Collect((int) amount);
                        cyclePopup.ShowItemClaimer(item);
                    } else {
                        cyclePopup.LaunchCollectAnimation(item, (int) amount);
                    }

                    itemCollected?.Invoke(item.id, dailyReward.reward.id, ((Object) item).name, (int) amount,
                        "DailyReward");
                    packCollected?.Invoke(dailyReward.reward.id, ((Object) dailyReward.reward).name,
                        "DailyReward");
                }
            } else {
                HidePopup();
            }
        }

        /// <summary>
        /// Rewarded video result: a completed video applies claimMultiplier, otherwise the base
        /// amount is granted.
        /// </summary>
        public void OnRVCompleted(bool _completed) {
            if (_completed) {
                CollectMultiplied(cycleData.claimMultiplier);
            } else {
                Collect();
            }
        }

        /// <summary>
        /// Re-running Initialize recomputes the login day, the cycle reset and the popup for the
        /// new day count.
        /// </summary>
        public void NextDay() {
            TimeManager.IncreaseDayCount();
            Initialize();
        }

        /// <summary>
        /// Clears the time values, the stored login day and every collected flag; the popup is not
        /// rebuilt here.
        /// </summary>
        public void ResetDay() {
            TimeManager.ResetValues();
            CycleData.ResetCurrentLoginDay();
            cycleData.ResetHasBeenCollectedValues();
        }
    }
}
