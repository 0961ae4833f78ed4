/*
 * A popup view that lists one DailyItem for each cycle day and controls how a claimed reward
 * reaches the player. Initialize rebuilds the tiles and recomputes each day's collected flag from
 * the session counts. It hides the rewarded video button for skin rewards and hooks Showed and
 * Hidden, so particle and claimer events are subscribed only while the popup is shown. Non-skin
 * rewards are credited in chunks as particles arrive. Skins go through the item claimer. Both
 * paths end in HideWithDelay, which marks today's tile, hides the popup and raises
 * OnCollectCompleted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;
using TalraTia.Tech.Buttons;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TalraTia.Tool.DalmevanTuneHelper;

namespace TalraTia.Tool.DailyReward {
    public class CyclePopup : MetaScopeView<CyclePopup> {
        public CycleController cycleController;
        public Transform content;
        public DailyItem dailyItemPrefab;

        public ButtonStandard buttonClaim;
        public ButtonRV buttonRV;

        [Range(0f, 1f)] public float collectAnimationCoefficient = 0.3f;
        public ItemClaimer itemClaimer;
        public ItemAnimationData itemAnimationScriptable;
        public Transform collectAnimationOrigin;
        public Transform collectAnimationDestination;

        public float onHideDelay = 0.5f;

        public UnityEvent OnCollectCompleted;

        public override string ModuleName => "DailyReward";

        List<DailyItem> dailyItems;
        TimeManager timeManager;
        ItemParticlesAnimator itemParticlesAnimator;

        int remainingAmountToCollect;
        int oneTimeCollectedAmount;

        public void Initialize() {
            if (timeManager == null) {
                timeManager = TimeManager.Instance;
            }

            // Destroys the old tiles so that calling Initialize again, as NextDay does, does not
            // duplicate them.
            if (dailyItems != null && dailyItems.Count > 0) {
                for (int i = dailyItems.Count - 1; i >= 0; i--) {
                    Destroy(dailyItems[i].gameObject);
                }

                dailyItems = null;
            }

            CycleData cycleData = cycleController.cycleData;

            if (dailyItems == null) {
                dailyItems = new List<DailyItem>();

                for (int i = 0; i < cycleData.NumberOfDays; i++) {
                    // Tiles are numbered with absolute login days, e.g. 8 to 14 for login day 9 in
                    // a 7-day cycle.
                    int day = cycleData.CycleBaseQuantity + i + 1;
                    DailyReward _dailyReward = cycleData.GetDailyReward(day);
                    // Recomputes the flag from session counts, replacing any value CycleData
                    // carried over.
                    EnableDailyRewardCollect(_dailyReward, day);

                    DailyItem dailyItem = Instantiate(dailyItemPrefab, content);
                    dailyItem.UpdateValues(day, _dailyReward, cycleData.CurrentLoginDay);
                    dailyItems.Add(dailyItem);
                }
            }

            Item item = cycleData.GetCurrentItem();

            if (buttonRV) {
                buttonRV.gameObject.SetActive(!(item is Skin));
            }

            // Removing before adding keeps one subscription across repeated Initialize calls.
            OnShow -= Showed;
            OnShow += Showed;

            OnHide -= Hidden;
            OnHide += Hidden;
        }

        void EventSubscription() {
            if (itemParticlesAnimator == null) {
                itemParticlesAnimator = ItemParticlesAnimator.Instance;
            }

            if (itemClaimer) {
                itemClaimer.OnClicked += OnItemClaimed;
            }

            itemParticlesAnimator.ItemGrouped += ItemParticlesAnimatorItemGrouped;
            itemParticlesAnimator.OnGroupedCompleted += ItemParticlesAnimatorOnGroupedCompleted;
        }

        void EventUnSubscription() {
            if (itemParticlesAnimator == null) {
                itemParticlesAnimator = ItemParticlesAnimator.Instance;
            }

            if (itemClaimer) {
                itemClaimer.OnClicked -= OnItemClaimed;
            }

            itemParticlesAnimator.ItemGrouped -= ItemParticlesAnimatorItemGrouped;
            itemParticlesAnimator.OnGroupedCompleted -= ItemParticlesAnimatorOnGroupedCompleted;
        }

        void ItemParticlesAnimatorItemGrouped(ItemParticlesAnimation _itemToAnimate) {
            Item item = ItemManager.Instance.GetItem(_itemToAnimate.itemAnimationData.itemId);

            // With 10 to collect and chunks of 4, the first group credits 4, the second credits 4
            // and then the remaining 2, and later groups credit 0.
            if (remainingAmountToCollect - oneTimeCollectedAmount >= 0) {
                item.Collect(oneTimeCollectedAmount);
                remainingAmountToCollect -= oneTimeCollectedAmount;
            }

            if (remainingAmountToCollect - oneTimeCollectedAmount < 0) {
                item.Collect(remainingAmountToCollect);
                remainingAmountToCollect = 0;
            }
        }

        /// <summary>
        /// Days before today count as collected and later days do not. Today counts once a later
        /// session has started. For login day 0 or a null reward the flag is left unchanged.
        /// </summary>
        void EnableDailyRewardCollect(DailyReward _dailyReward, int _dailyRewardDayNumber) {
            int currentDay = cycleController.cycleData.CurrentLoginDay;

            if (currentDay == 0 || _dailyReward == null) return;

            bool hasBeenCollected;

            if (_dailyRewardDayNumber == currentDay) {
                if (currentDay == 1) {
                    // Day 1 is only counted from the second session (see
                    // CycleData.IncreaseCurrentLoginDay), so it counts as claimed only from the
                    // third session on.
                    hasBeenCollected = timeManager.SessionCount > 2;
                } else {
                    hasBeenCollected = timeManager.DailySessionCount > 1;
                }
            } else {
                hasBeenCollected = _dailyRewardDayNumber <= currentDay - 1;
            }

            _dailyReward.hasBeenCollected = hasBeenCollected;
        }

        void ItemParticlesAnimatorOnGroupedCompleted(ItemParticlesAnimation _itemToAnimate) {
            if (isActiveAndEnabled) {
                StartCoroutine(HideWithDelay(onHideDelay));
            }
        }

        public void LaunchCollectAnimation(Item _item, int _amount) {
            if (collectAnimationOrigin != null && collectAnimationDestination != null) {
                remainingAmountToCollect = _amount;
                // With a coefficient of 0.3, chunks are ceil(1/0.3) = 4 and there are
                // ceil(amount*0.3) particles, at least 1; 10 gives 3 particles.
                oneTimeCollectedAmount = (int) System.Math.Ceiling(1f / collectAnimationCoefficient);

                int animationManyItem =
                    (int) System.Math.Ceiling(remainingAmountToCollect * collectAnimationCoefficient);

                animationManyItem = System.Math.Max(1, animationManyItem);

                if (itemParticlesAnimator == null) {
                    itemParticlesAnimator = ItemParticlesAnimator.Instance;
                }

                itemParticlesAnimator.NewGenericRewardAnimation(_item, itemAnimationScriptable, animationManyItem,
                    collectAnimationOrigin, collectAnimationDestination.position, 0f);
            } else {
                // Without an origin or destination, the amount is granted at once and the popup
                // hides immediately, without OnCollectCompleted.
                _item.Collect(_amount);
                Hide();
            }
        }

        /// <summary>
        /// The skin has already been granted by the controller; without a claimer the popup only
        /// closes after the delay.
        /// </summary>
        public void ShowItemClaimer(Item _item) {
            if (itemClaimer != null) {
                itemClaimer.ShowItem(_item);
            } else if (isActiveAndEnabled) {
                StartCoroutine(HideWithDelay(onHideDelay));
            }
        }

        void OnItemClaimed() {
            if (isActiveAndEnabled) {
                StartCoroutine(HideWithDelay(onHideDelay));
            }
        }

        public void Showed() {
            EventSubscription();
        }

        public void Hidden() {
            EventUnSubscription();
        }

        /// <summary>
        /// Tiles were added in day order, so index i matches day CycleBaseQuantity + i + 1.
        /// </summary>
        IEnumerator HideWithDelay(float _seconds) {
            CycleData cycleData = cycleController.cycleData;

            for (int i = 0; i < cycleData.NumberOfDays; i++) {
                int day = cycleData.CycleBaseQuantity + i + 1;
                DailyItem dailyItem = dailyItems[i];

                if (cycleData.CurrentLoginDay == day) {
                    dailyItem.SetAsCollected();
                }
            }

            yield return new WaitForSeconds(_seconds);
            Hide();
            OnCollectCompleted?.Invoke();
        }

        /// <summary>
        /// Unity calls this on quit; an unclaimed reward for today is granted instantly and saved
        /// at once.
        /// </summary>
        void OnApplicationQuit() {
            if (cycleController != null) {
                DailyReward dailyReward = cycleController.cycleData.GetDailyReward();

                if (dailyReward != null && !dailyReward.hasBeenCollected) {
                    cycleController.CollectInstant();
                    BinaryPrefs.ForceSave();
                }
            }
        }
    }
}
