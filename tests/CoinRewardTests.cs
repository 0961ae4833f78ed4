// The coins a level earns, multiplied at the claim, fly to the counter and end up in
// the main currency (TalroDor.Internal.UI.RewardManager with its pooled CoinUI).
using System;
using System.IO;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.Internal;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Coins and Scene build a currency asset and a RewardManager under a canvas afresh for each
    /// test.
    /// </summary>
    public class CoinRewardTests : SavedGameTest
    {


        /// <summary>
        /// The currency gets id 1 and is registered at Data/Coins, so a resource load of that path
        /// returns this asset.
        /// </summary>
        static Currency Coins()
        {
            var coins = Inspector.Asset<Currency>("Coins");
            coins.id = 1;
            Resources.Register("Data/Coins", coins);
            return coins;
        }

        static RewardManager Scene()
        {
            // The settings are initialised and the use flag set first, since the flag is handed to
            // the manager below.
            var settings = Inspector.Asset<RewardManagerSettings>("Reward Manager Settings");
            settings.INIT();
            var use = Inspector.Asset<GlobalBool>("Use Reward Manager");
            use.value = true;
            // AAMonoBehaviour's serialized transform is filled by the editor's Reset when the component is added.
            CoinUI coinPrefab = Engine.Asset(() => new GameObject("CoinUI", typeof(RectTransform)).AddComponent<CoinUI>());
            coinPrefab.InitTransform();
            RewardManager manager = null;
            Engine.Build(() =>
            {
                // The counter child Coins is the coins' destination, and its CanvasGroup is the
                // parent of the flying coins.
                var go = new GameObject("RewardManager", typeof(RectTransform));
                var counter = new GameObject("Coins", typeof(RectTransform));
                counter.transform.SetParent(go.transform);
                manager = go.AddComponent<RewardManager>();
                manager.InitTransform();
                manager
                    .Set("useRewardManager", use)
                    .Set("coinUIPrefab", coinPrefab)
                    .Set("coinParent", counter.AddComponent<CanvasGroup>())
                    .Set("coinDestination", counter.transform);
                manager.canvasCoins = go.AddComponent<Canvas>();
            });
            return manager;
        }

        [Fact]
        public void LevelCoinsTimesTheClaimMultiplierReachTheMainCurrency()
        {
            PlayerPrefs.SetInt("COIN_COUNT", 5);     // coins of the old save
            Currency coins = Coins();
            RewardManager manager = Scene();
            Assert.Empty(Engine.exceptions);
            // Building the scene moves the old save's 5 coins into the currency and leaves
            // COIN_COUNT at 0.
            Assert.Equal((5.0, 0), (coins.currentAmount, PlayerPrefs.GetInt("COIN_COUNT")));

            for (int i = 0; i < 4; i++) RewardManager.DOCollectCoin();
            // Collecting only counts the coins earned in the level; the currency stays at 5 until
            // the claim.
            Assert.Equal((4, 5.0), (RewardManager.GetCoinsEarned(), coins.currentAmount));
            // The claim with multiplier 3 makes 4 × 3 = 12 coins to credit.
            manager.OnClickedClaimCoin(3);

            var start = (RectTransform)new GameObject("start", typeof(RectTransform)).transform;
            var target = (RectTransform)new GameObject("target", typeof(RectTransform)).transform;
            target.position = new Vector3(500, 900, 0);
            RewardManager.SpawnUICoins(start, target, (RectTransform)manager.transform, null);
            // Three seconds let the coins reach the target, giving 5 + 12 = 17.
            Engine.RunSeconds(3f);
            Assert.Equal(17, coins.currentAmount);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void AClaimOfMoreThanFiftyCoinsCreditsEveryCoin()
        {
            Currency coins = Coins();
            RewardManager manager = Scene();
            // 15 coins × 5 makes 75, more than fifty. Start and target are the same transform, and
            // after six seconds every one of the 75 must be credited.
            for (int i = 0; i < 15; i++) RewardManager.DOCollectCoin();
            manager.OnClickedClaimCoin(5);

            var start = (RectTransform)new GameObject("start", typeof(RectTransform)).transform;
            RewardManager.SpawnUICoins(start, start, (RectTransform)manager.transform, null);
            Engine.RunSeconds(6f);
            Assert.Equal(75, coins.currentAmount);
            Assert.Empty(Engine.exceptions);
        }
    }
}
