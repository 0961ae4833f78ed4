/*
 * Runs the chest room, where the player spends keys to open chests one at a time and may watch a
 * rewarded video to refill the keys. OnShow sets up the keys, the chest grid and the best-reward
 * display, and subscribes the static OnUseKey and OnAskForReward delegates; OnHide unsubscribes
 * them. Calls through OnUseKey reach UseAKey, which spends a key and runs Play to pick a reward
 * and open the chest. OnAskForReward then reaches Complete, which shows the content and waits for
 * OnTriggerItemAnimator before collecting. canUse blocks a second chest until the current reward
 * is collected.
 */
using System;
using UnityEngine;
using TalraTia.Tech.Items;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tool.Shop;
using TalroDor.Internal.SOEvent;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.ChestRoom
{
    public class ChestRoom : RVModule
    {
        [Space] public int keysNumber = 3;

        public int chestsNumber = 9;

        [Space] public ChestArea chestArea;

        public KeyArea keyArea;
        public BestRewardArea bestRewardArea;
        private Chest actualChest;
        private bool canUse;

        public static UseKey OnUseKey;
        public static AskForReward OnAskForReward;
        public static TriggerItemAnimator OnTriggerItemAnimator;
        
        [SerializeField] private AAGameEvent onClickedNextLevelButton;

        public delegate void UseKey(Chest _chest);

        public delegate void AskForReward();
        
        public delegate void TriggerItemAnimator();

        public override void OnShow()
        {
            base.OnShow();

            keyArea.SetKeys(keysNumber);
            chestArea.FillGrid(chestsNumber);

            Pack bestRewardPack = ItemManager.Instance.GetPack(rewardPicker.BestReward.id);
            bestRewardArea.SetUp(bestRewardPack.image, bestRewardPack.color);
            rewardPicker.ResetPickedCandidates();
            OnUseKey += UseAKey;
            OnAskForReward += Complete;
            canUse = true;
        }

        public void UseAKey(Chest _chest)
        {
            if (canUse && keyArea.UseAKey())
            {
                canUse = false;
                actualChest = _chest;
                Play();
            }
        }

        public override void Play()
        {
            int skinsUnlocked = Shop.Instance.ChestRoomSkinsUnlocked(out int maxSkins);
            // && binds before ||. Example: with maxSkins 5 and 4 unlocked, the best prize is
            // forbidden until 6 candidates are picked; with 2 unlocked and 4 picked, neither
            // clause holds, so it is allowed.
            rewardPicker.ForbidBestPrice = skinsUnlocked == maxSkins - 1 &&
                                           rewardPicker.AlreadyPickedCandidates.Count < 6 ||
                                           skinsUnlocked > 0 && rewardPicker.AlreadyPickedCandidates.Count < 3;
            rewardsId = Pick(1, true);
            State = RVModuleState.Playing;
            actualChest.OpenChest();
        }

        public override void Complete()
        {
            DefineReward();
            // Even without a pack, RewardCollected still runs, so canUse is reset and the buttons
            // update.
            if (pack == null)
            {
                Debug.LogError(
                    $"You didn't put enough items in your config. Please put at least {chestsNumber} items in it.");
                RewardCollected();
                return;
            }

            OnTriggerItemAnimator += UseItemAnimator;
            // Multi-item packs pass -1 as the amount; a single-item pack shows the first received
            // item's amount.
            if (pack.contents.Count > 1) {
                actualChest.ShowContent(pack.image, pack.color, -1);
            }
            else {
                actualChest.ShowContent(pack.image, pack.color, receivedContents[0].amount);
            }
        }

        public void UseItemAnimator()
        {
            // It unsubscribes first so a later trigger cannot collect this reward a second time.
            OnTriggerItemAnimator -= UseItemAnimator;
            CollectReward(1);
            RewardCollected();
        }

        private void RewardCollected()
        {
            canUse = true;
            // While keys remain, no button is shown. Without keys, the video button is offered if
            // chests remain, otherwise the continue button.
            if (keyArea.IsAKeyAvailable())
                return;
            if (chestArea.IsChestAvailable())
            {
                DisplayRVButton();
            }
            else
            {
                Debug.Log("No more chests");
                buttonHub.Show("ButtonContinue");
            }
        }

        protected override void OnRVCompleted()
        {
            // A finished video refills the keys to keysNumber, not adding to any left.
            keyArea.SetKeys(keysNumber);
            buttonHub.Hide();
        }

        public override void OnHide()
        {
            base.OnHide();
            chestArea.Clean();
            OnUseKey -= UseAKey;
            OnAskForReward -= Complete;
            OnTriggerItemAnimator -= UseItemAnimator;
            onClickedNextLevelButton.Raise();
        }
    }
}
