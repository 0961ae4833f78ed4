// The daily reward of the loading scene (host/DailyRewardScene.cs): the login day counted
// from the sessions and days TimeManager keeps, the popup opened while today's reward is not
// collected, the claim paying the day's value once, x3 through the rewarded video, the skin day.
using System;
using System.IO;
using System.Linq;
using Host;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tool.DailyReward;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class DailyRewardTests : SavedGameTest
    {


        // One launch of the game (after the last one quits): the
        // store read back, the loading scene's daily reward started.
        CycleController Launch(bool nextDay = false)
        {
            Engine.Quit();
            Assert.Empty(Engine.exceptions);
            Engine.Reset();
            if (nextDay) Tomorrow();
            BinaryPrefs.FilePath = save;
            var assets = Scenes.Register();
            CycleController controller = null;
            Engine.Build(() => controller = DailyRewardScene.Build(assets));
            Engine.Run(2);
            return controller;
        }

        static bool Shown(CycleController c) => c.cyclePopup.VisibilityState;

        static double Coins => CurrencyManager.Instance.MainCurrency.currentAmount;

        static void Tap(string name)
        {
            Object.FindObjectsOfType<Button>().Single(b => b.name == name).Press();
            Engine.RunSeconds(3);
        }

        // The clock moves to the next calendar day: the last day TimeManager saw becomes yesterday.
        void Tomorrow() => File.WriteAllText(save, File.ReadAllText(save).Replace(DateTime.Now.ToString("yyyy-MM-dd"), DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")));

        [Fact]
        public void TheLoginDayCountsFromTheSecondSessionThenEachNewDayAndThePopupOpensWhileTodayIsUncollected()
        {
            var c = Launch();
            Assert.Equal((0, false), (c.cycleData.CurrentLoginDay, Shown(c)));
            c = Launch();
            Assert.Equal((1, true), (c.cycleData.CurrentLoginDay, Shown(c)));
            c = Launch();
            Assert.Equal((1, false, 30.0), (c.cycleData.CurrentLoginDay, Shown(c), Coins));
            c = Launch(nextDay: true);
            Assert.Equal((2, true), (c.cycleData.CurrentLoginDay, Shown(c)));
            var rows = c.cyclePopup.content.GetComponentsInChildren<RewardContentVisual>();
            Assert.Equal(6, rows.Length);
            Assert.Equal((true, false), (rows[0].tickImage.enabled, rows[0].backgroundCollect.activeSelf));
            Assert.Equal((false, true, "+ 60"), (rows[1].tickImage.enabled, rows[1].backgroundCollect.activeSelf, rows[1].currencyAmount.text));
            c = Launch();
            Assert.Equal((2, false), (c.cycleData.CurrentLoginDay, Shown(c)));
        }

        [Fact]
        public void AClaimPaysTheDaysValueOnceTheVideoPaysThreeTimesTheSixthDayGivesTheSkinAndTheNextCycleStartsHigher()
        {
            Launch();
            var c = Launch();
            Tap("ClaimDailyReward");
            Assert.Equal(30, Coins);
            Assert.True(c.cycleData.GetDailyReward().hasBeenCollected);
            Assert.False(Shown(c));
            Tap("ClaimDailyReward");
            Assert.Equal(30, Coins);

            c.NextDay();
            Assert.True(Shown(c));
            Tap("ClaimDailyRewardX3");
            Assert.Equal(30 + 3 * 60, Coins);

            for (int day = 3; day <= 6; day++) c.NextDay();
            Assert.False(c.cyclePopup.buttonRV.gameObject.activeSelf);
            var skin = Resources.Load<Skin>("Data/DailySkin");
            Assert.False(skin.IsCollected);
            Tap("ClaimDailyReward");
            Assert.True(skin.IsCollected);
            Assert.True(c.cyclePopup.itemClaimer.gameObject.activeSelf);
            Tap("ClaimDailySkin");
            Assert.False(Shown(c));

            // Day 7 starts the next cycle one step higher: its first day pays 60.
            c.NextDay();
            Assert.True(Shown(c));
            Tap("ClaimDailyReward");
            Assert.Equal(210 + 60, Coins);

            c = Launch();
            Assert.Equal((270.0, false), (Coins, Shown(c)));
        }
    }
}
