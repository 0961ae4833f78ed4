// The home screen's upgrades bought with coins or a video, their value in the race, and
// the offline earnings for the time away, through the host's scenes.
using System;
using System.IO;
using System.Linq;
using Host;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Checks the home-screen upgrades and offline earnings by booting race levels with a set coin
    /// balance and pressing named buttons. The constructor clears MyAdsManager's static instance
    /// and, through reflection, the offline popup's private static aleadyChecked flag, since both
    /// are static and outlive a test instance. Boot sets the coins and any extra setup before the
    /// level starts; Away boots with the offline upgrade at level 2 and a chosen time away, then
    /// returns the single popup, found even when inactive.
    /// </summary>
    public class UpgradeTests : SavedGameTest
    {
        Assets assets;

        public UpgradeTests()
        {
            MyAdsManager.sInstance = null;
            typeof(UICollectOfflineEarningsContainer).GetField("aleadyChecked", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        }


        GameManager Boot(int level, double coins, Action<Assets> before = null) => RaceTests.Boot(level, out assets, a =>
        {
            CurrencyManager.Instance.MainCurrency.SetValue(coins);
            before?.Invoke(a);
        });

        static Currency Coins => CurrencyManager.Instance.MainCurrency;
        static T Find<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Single(c => c.name == name);
        /// <summary>
        /// Two seconds of engine time after each press let timed reactions settle before
        /// assertions.
        /// </summary>
        static void Tap(string name) { Find<Button>(name).Press(); Engine.RunSeconds(2f); }
        int Level(string name) => assets.Get<GlobalPlayerPrefsInt>(name).value;
        /// <summary>
        /// Reads the private price text of the named upgrade button.
        /// </summary>
        string Price(string button) => ((TMP_Text)Find<UpgradeButton>(button).Get("textPrice")).text;

        [Fact]
        public void SpeedUpgradeWithCoinsRaisesLevelAndPriceAndTheRaceUsesItsValueThenThePanelHides()
        {
            var gm = Boot(2, 120);
            Assert.Equal("<sprite=\"CoinUI\" index=0>50", Price("SPEED Upgrade Button"));
            // 120 - 50 = 70 coins, speed level 1 with a value of 0.1, and the next price is 70.
            Tap("SpeedUpgrade");
            Assert.Equal((70.0, 1, 0.1f), (Coins.currentAmount, Level("speedUpgradeLevel"), gm.player.GetSpeedUpgradeValue()));
            Assert.Equal("<sprite=\"CoinUI\" index=0>70", Price("SPEED Upgrade Button"));
            Assert.True(((ParticleSystem)gm.player.Get("particleSpeedUpgrade")).gameObject.activeSelf);
            var panel = UnityEngine.Object.FindObjectOfType<UpgradeManager>().GetCanvasGroup();
            Assert.Equal((1f, true), (panel.alpha, panel.interactable));   // given back after the camera's zoom

            RaceTests.DrawStep(gm, assets);
            RaceTests.Stroke(RaceTests.Curve);
            // During the stroke the player's speed ratio is 1.075 to three places with the upgrade
            // applied, and the panel has faded out and stopped taking input.
            Assert.Equal(1.075f, (float)gm.player.Get("speedRatio"), 3);
            Assert.Equal((0f, false), (panel.alpha, panel.interactable));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void WithTooFewCoinsTheButtonOffersTheVideoWhichBuysTheUpgrade()
        {
            // 30 coins are below the arms price, so the button offers the video, and the tap buys
            // level 1 without spending coins.
            Boot(2, 30);
            var arms = Find<UpgradeButton>("ARMS Upgrade Button");
            Assert.True(((GameObject)arms.Get("rvText")).activeSelf);
            Tap("ArmsUpgrade");
            Assert.Equal((30.0, 1), (Coins.currentAmount, Level("armUpgradeLevel")));
            Assert.Equal(0.1f, assets.Get<GlobalFloat>("upgrade_armsStrenghtValue").value);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void UnderTheIncrementalInkTestOnePanelBuysTheUpgradeItsButtonSelects()
        {
            // Setting the flag before boot replaces every upgrade button with the incremental ink
            // panel.
            Boot(2, 120, a => a.Get<GlobalBool>("_ABT_130_IncrementalInk").value = true);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<UpgradeButton>(true));
            // Selecting ink and then buying spends 50 of 120 and sets level 1 with 0.1 ink to use.
            Tap("IncrementalInk");
            Tap("IncrementalBuy");
            Assert.Equal((70.0, 1, 0.1f), (Coins.currentAmount, Level("inkUpgradeLevel"), assets.Get<GlobalFloat>("ink_value_to_use").value));
            Assert.Empty(Engine.exceptions);
        }

        // A restart with the offline upgrade at level 2 (2^1.5 coins an hour), away that long.
        UICollectOfflineEarningsContainer Away(int hours, int minutes = 0)
        {
            Boot(3, 10, a =>
            {
                a.Get<GlobalPlayerPrefsInt>("offlineEarningsUpgradeLevel").value = 2;
                PlayerPrefsX.SetBool("OfflineEarningsUpgradeButton_FIRST_TIME", false);
                // The last open time is the given minutes before now; the hours come through
                // UpgradeScene.hoursAway.
                PlayerPrefs.SetString("LAST_OPEN_TIME", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());
                UpgradeScene.hoursAway = hours;
            });
            return UnityEngine.Object.FindObjectsOfType<UICollectOfflineEarningsContainer>(true).Single();
        }

        [Fact]
        public void TwoHoursAwayShowTheCoinsOfTwoHoursAndTheClaimAddsThem()
        {
            var popup = Away(2);
            Assert.True(popup.gameObject.activeInHierarchy);
            // Two hours at 2^1.5 ≈ 2.83 coins an hour is about 5.66, shown as 5; claiming adds 5
            // to the 10 for 15 and closes the popup.
            Assert.Equal("<sprite=\"CoinUI\" index=0>5", popup.textCountCoins.text);
            Tap("OfflineClaim");
            Assert.Equal(15.0, Coins.currentAmount);
            Assert.False(popup.gameObject.activeSelf);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheVideoClaimGivesFiveTimesAsMany()
        {
            Away(2);
            Tap("OfflineClaimX5");
            Engine.RunSeconds(3f);
            // Five times 5 is 25 on top of 10, giving 35.
            Assert.Equal(35.0, Coins.currentAmount);
        }

        [Fact]
        public void TimeAwayCountsUpToFortyEightHoursAndUnderAnHourShowsNothing()
        {
            var popup = Away(50);
            // Fifty hours are capped at 48, that is 172800 seconds, and 48 × 2.83 ≈ 135.8 shows as
            // 135.
            Assert.Equal(172800, assets.Get<GlobalInt>("spendTimeInSeconds").value);
            Assert.Equal("<sprite=\"CoinUI\" index=0>135", popup.textCountCoins.text);

            // Cleared again because the first Away in this test already set it.
            typeof(UICollectOfflineEarningsContainer).GetField("aleadyChecked", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
            popup = Away(0, 59);
            // 59 minutes with no hours is under an hour: the popup stays hidden and zero seconds
            // are counted.
            Assert.False(popup.gameObject.activeSelf);
            Assert.Equal(0, assets.Get<GlobalInt>("spendTimeInSeconds").value);
        }
    }
}
