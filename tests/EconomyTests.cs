// The studio toolkit's economy (currencies, payments, skins), its saved store
// (BinaryPrefs), session/day counting and timers, through the game's own classes.
using System;
using System.IO;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.Times;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EconomyTests : SavedGameTest
    {


        // A new start of the game: fresh engine, the store read back from its file.
        void Restart()
        {
            // The engine is reset and the store pointed back at the same file, so every saved
            // value is read from disk as on a new launch.
            Engine.Reset();
            BinaryPrefs.FilePath = save;
        }

        static T Data<T>(string name, int id) where T : Item
        {
            // The id is set and the asset registered under its Data path before any manager looks
            // it up. After each Restart the tests register it again, because the reset clears the
            // registrations.
            var item = Inspector.Asset<T>(name);
            item.id = id;
            Resources.Register("Data/" + name, item);
            return item;
        }

        [Fact]
        public void CoinsAddedToTheMainCurrencyAreSavedOnQuitAndSurviveARestart()
        {
            Data<Currency>("Coins", 1);
            var picker = new GameObject("picker").AddComponent<Picker>();
            picker.currency = CurrencyManager.Instance.MainCurrency;
            picker.value = 25;
            picker.Pick();
            picker.Pick();
            Assert.Equal(50, CurrencyManager.Instance.MainCurrency.currentAmount);

            // Quitting writes the store; the 50 coins read back after Restart come from that
            // write.
            Engine.Quit();
            Restart();
            Data<Currency>("Coins", 1);
            Assert.Equal(50, CurrencyManager.Instance.MainCurrency.currentAmount);
        }

        [Fact]
        public void SpendingLowersCoinsAndAnEscalatingPriceIsRefusedWhenShort()
        {
            Currency coins = Data<Currency>("Coins", 1);
            coins.Add(100);
            coins.Remove(30, true);
            Assert.Equal(70, coins.currentAmount);

            var payment = Inspector.Asset<PaymentCurrency>("Upgrade");
            payment.id = "upgrade";
            payment.currency = coins;
            // The price is the base plus the increment per purchase already made: 20, then 20 + 30
            // = 50, then 80. The text shows the next price.
            payment.basePrice = 20;
            payment.priceIncrement = 30;
            var text = new GameObject("price").AddComponent<TextMeshProUGUI>();
            var button = new GameObject("buy").AddComponent<PaymentButton>();
            button.payment = payment;
            button.priceText = text;

            button.Purchase();                       // pays 20
            Assert.Equal((50.0, 1, "50"), (coins.currentAmount, payment.NumberOfPurchaseDone, text.text));
            button.Purchase();                       // pays 50
            Assert.Equal((0.0, 2, "80"), (coins.currentAmount, payment.NumberOfPurchaseDone, text.text));
            button.Purchase();                       // 80 > 0: refused
            Assert.Equal((0.0, 2), (coins.currentAmount, payment.NumberOfPurchaseDone));

            Restart();
            // The payment's id is set again so its purchase count, 2, is found again in the
            // reloaded store.
            payment.id = "upgrade";
            Assert.Equal(2, payment.NumberOfPurchaseDone);
        }

        [Fact]
        public void ACollectedSkinStaysCollectedAfterARestartAndSelectionReachesSubscribers()
        {
            Data<Skin>("Robot", 7);
            Data<Skin>("Helico", 8);
            Skin robot = SkinManager.Instance.GetSkin(s => s.id == 7);
            Assert.False(robot.IsCollected);
            robot.Collect(1);

            Skin selected = null;
            SkinManager.Instance.OnSkinSelected += s => selected = s;
            SkinManager.Instance.SelectSkin(robot);
            Assert.Same(robot, selected);

            Restart();
            Data<Skin>("Robot", 7);
            Data<Skin>("Helico", 8);
            Assert.True(SkinManager.Instance.GetSkin(s => s.id == 7).IsCollected);
            Assert.False(SkinManager.Instance.GetSkin(s => s.id == 8).IsCollected);

            SkinManager.Instance.CollectAllSkins();
            Restart();
            Data<Skin>("Helico", 8);
            Assert.True(SkinManager.Instance.GetSkin(s => s.id == 8).IsCollected);
        }

        [Fact]
        public void TimeManagerCountsSessionsAndDays()
        {
            (int, int, int) Counts() => (TimeManager.Instance.SessionCount, TimeManager.Instance.DailySessionCount, TimeManager.Instance.DayCount);

            // The first launch counts session 1, daily session 1 and day 1.
            Assert.Equal((1, 1, 1), Counts());
            Restart();
            Assert.Equal((2, 2, 1), Counts());
            // A new day resets the daily session count to 1 and raises the day count to 2; the
            // total session count is unchanged.
            TimeManager.IncreaseDayCount();
            Assert.Equal((2, 1, 2), Counts());
            Restart();
            Assert.Equal((3, 2, 2), Counts());

            // A session on a later calendar day starts a new day.
            BinaryPrefs.SetString("TimeManager_LastDay", "2000-01-01");
            // The stored last day is forced to disk, so the next launch sees a later calendar day
            // and starts day 3 with daily session 1.
            BinaryPrefs.ForceSave();
            Restart();
            Assert.Equal((4, 1, 3), Counts());

            // After ResetValues, the next launch counts as the first again.
            TimeManager.ResetValues();
            Restart();
            Assert.Equal((1, 1, 1), Counts());
        }

        [Fact]
        public void ACountdownTicksEachFrameAndReportsItsEndOnce()
        {
            DelayBar bar = null;
            Image fill = null;
            Engine.Build(() =>
            {
                // The fill Image sits on a child object, the only Image under the bar, and stays
                // disabled until a countdown starts.
                var go = new GameObject("delay");
                var child = new GameObject("fill");
                child.transform.SetParent(go.transform);
                fill = child.AddComponent<Image>();
                bar = go.AddComponent<DelayBar>();
                bar.delay = 1f;
            });
            Assert.False(fill.enabled);
            int ended = 0;
            bar.DelayEnded += _ => ended++;

            bar.StartCountdown();
            Assert.True(fill.enabled);
            Engine.Step();
            float first = fill.fillAmount;
            Engine.Step();
            Assert.True(first > 0f && fill.fillAmount > first);
            // After about 0.5 of the 1-second delay nothing has ended. Another 0.6 seconds passes
            // the delay, with the fill full and the end reported once. Two more seconds bring no
            // second report.
            Engine.RunSeconds(0.5f);
            Assert.Equal(0, ended);
            Engine.RunSeconds(0.6f);
            Assert.Equal((1, 1f), (ended, fill.fillAmount));
            Engine.RunSeconds(2f);
            Assert.Equal(1, ended);
        }
    }
}
