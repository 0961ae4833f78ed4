// The AlleRen reward hub through the host's scenes and its buttons: free diamonds and
// the saved count, the roulette shop, daily missions, the wheel, the chest room.
using System;
using System.IO;
using System.Linq;
using AlleRen.Reward;
using Host;
using TalroDor.DrawClimber;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Boots the host scenes with the reward hub carried over from loading, and drives the hub only
    /// by pressing its buttons and raising level events.
    /// </summary>
    public class RewardHubTests : EngineTest
    {
        /// <summary>
        /// One prefs file per test instance, named with a new GUID in the temp folder.
        /// </summary>
        readonly string save = Path.Combine(Path.GetTempPath(), "hub-" + Guid.NewGuid().ToString("N") + ".prefs");
        Assets assets;

        /// <summary>
        /// PlayerPrefs reads and writes this file for the whole test, including the reboot after
        /// Engine.Quit.
        /// </summary>
        public RewardHubTests() => PlayerPrefs.UseFile(save);

        public override void Dispose()
        {
            // The engine is disposed before the prefs file is deleted.
            base.Dispose();
            File.Delete(save);
        }

        // From the boot to the main game at that level; the hub is kept from the loading scene.
        RewardManager Boot(int level = 2)
        {
            // Unlike RaceTests.Boot this does not reset the engine or the game's singletons; it
            // allows up to 600 frames to reach the level.
            assets = Scenes.Register();
            assets.Get<CurrentLevel>("").currentLevel = level;
            SceneManager.LoadScene(0);
            Assert.True(Engine.RunUntil(() => GameManager.instance != null && GameManager.instance.level != null, 600));
            Engine.RunSeconds(0.5f);
            return RewardManager.instance;
        }

        /// <summary>
        /// FindObjectsOfTypeAll includes inactive objects, so hidden buttons are found too; Single
        /// throws unless exactly one button has the name.
        /// </summary>
        static Button Find(string name) => Resources.FindObjectsOfTypeAll<Button>().Single(b => b.name == name);

        /// <summary>
        /// A button counts as tappable only when it is both active and enabled and interactable.
        /// </summary>
        static bool CanTap(string name) => Find(name).isActiveAndEnabled && Find(name).IsInteractable();

        /// <summary>
        /// Fails with the button's name if it cannot be tapped, otherwise presses it and runs the
        /// given seconds, half a second by default, for animations to finish.
        /// </summary>
        static void Tap(string name, float then = 0.5f)
        {
            Assert.True(CanTap(name), name + " cannot be tapped");
            Find(name).Press();
            Engine.RunSeconds(then);
        }

        static T Named<T>(string name) where T : Component => Resources.FindObjectsOfTypeAll<T>().Single(c => c.name == name);

        [Fact]
        public void FreeDiamondsFlyToTheCounterOfferFiftyMoreEachTimeAndSurviveARestart()
        {
            var hub = Boot();
            Tap("FreeDiamondsButton", 2f);
            // The first gift pays 200, and the button then offers 250 for the next tap.
            Assert.Equal((200, "200"), (hub.diamondCount, hub.textDiamond.text));
            Assert.Equal("250", Named<ButtonGetFreeCoins>("FreeDiamondsButton").textDiamond.text);
            Tap("FreeDiamondsButton", 2f);
            // The second tap adds the offered 250: 200 + 250 = 450.
            Assert.Equal(450, hub.diamondCount);

            Engine.Quit();
            // Quitting saves the count under DIAMOND_COUNT, and the next boot, on the same file,
            // reads 450 back.
            Assert.Equal(450, PlayerPrefs.GetInt("DIAMOND_COUNT"));
            Engine.Reset();
            PlayerPrefs.UseFile(save);
            Assert.Equal((450, "450"), (Boot().diamondCount, RewardManager.instance.textDiamond.text));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheGiftOpensTheDailyRewardWhoseClaimPaysTheDayOnceAndCountsItsTally()
        {
            var hub = Boot();
            var gift = Named<ButtonGift>("GiftButton");
            Engine.Run(1);
            Assert.True(gift.exclamationIcon.activeSelf);
            Tap("GiftButton");
            Assert.False(CanTap("GiftButton"));                         // the left buttons hide
            Tap("DailyRewardClaimButton", 2f);
            // The day's claim pays 50 diamonds, and the same 50 is stored under MY_REWARD_KEY.
            Assert.Equal((50, 50), (hub.diamondCount, PlayerPrefs.GetInt("MY_REWARD_KEY")));
            Assert.False(CanTap("DailyRewardClaimButton"));             // tomorrow's
            Tap("DailyRewardCloseButton");
            // Until the next reward, the gift shows a countdown made of three two-digit groups.
            Assert.Matches(@"^\d\d:\d\d:\d\d$", gift.textNotReady.text);
            Assert.True(CanTap("GiftButton") && !gift.exclamationIcon.activeSelf);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheRouletteTakesTheSharedPriceThenUnlocksAndWearsOneLockedSkinAndIsRefusedWhenShort()
        {
            var hub = Boot();
            var skins = assets.Get<PlayerModelManager>("PlayerModelManager").playerskins;
            Assert.False(CanTap("HubShopButton") && CanTap("BuyButton"));   // the shop is closed
            Tap("HubShopButton");
            // 350 is below the shown price of 400, so Buy stays disabled.
            hub.diamondCount = 350;
            Engine.RunSeconds(0.3f);
            var price = Named<ButtonBuyShopItem>("BuyButton").textPrice;
            Assert.Equal("400", price.text);                          // one skin (the first, free) owned
            Assert.False(CanTap("BuyButton"));

            hub.diamondCount = 1000;
            Engine.RunSeconds(0.3f);
            Tap("BuyButton", 4f);
            // The purchase costs the 400 shown: 1000 - 400 = 600.
            Assert.Equal(600, hub.diamondCount);
            var owned = skins.Where(s => s.isUnlocked).ToList();
            Assert.Equal(2, owned.Count);
            Assert.True(owned[1].isInUse && owned[1].isSelected);
            Assert.False(skins[0].isInUse);
            // With two skins owned, the shared price rises to 600.
            Assert.Equal("600", price.text);
            Assert.Equal(1, Named<DailyMissions>("Missions1").dailyChallenge2.myEventCount);   // unlock-skins mission
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void AWonLevelMovesThePlayLevelsMissionsAndAClaimPaysItsDiamonds()
        {
            var hub = Boot();
            var levelEnd = assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent");
            // A loss then a win for level 2; the play-levels missions count 1, finishing the first
            // but not the third.
            levelEnd.Raise(2, false, 0);
            levelEnd.Raise(2, true, 0);
            Engine.RunSeconds(0.5f);
            Tap("DailyMissionsButton", 3f);
            var rows = Named<DailyMissions>("Missions1");
            Assert.Equal((1, true, 1, false), (rows.dailyChallenge1.myEventCount, rows.dailyChallenge1.isDone, rows.dailyChallenge3.myEventCount, rows.dailyChallenge3.isDone));
            Assert.Equal(0, rows.dailyChallenge2.myEventCount);        // a skins mission

            Tap("MissionsClaimButton", 2f);
            Assert.Equal(50, hub.diamondCount);
            Assert.True(rows.dailyChallenge1.isClaimed);
            Assert.False(CanTap("MissionsClaimButton"));
            Tap("MissionsCloseButton");
            Assert.False(CanTap("MissionsCloseButton"));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void TheWheelOffersTheCheapestLockedSkinAndPaysItsSliceThenWaitsForItsCooldown()
        {
            var hub = Boot();
            Engine.RunSeconds(0.5f);
            Tap("WheelButton");
            var wheel = Named<WheelOfFortune>("WheelOfFortune");
            // The skin slice is the one with negative coins; it offers the second skin, the first
            // locked one.
            var skinSlice = wheel.weel4parts.wheelParts.Single(p => p.coins < 0);
            Assert.Same(assets.Get<PlayerModelManager>("PlayerModelManager").playerskins[1], skinSlice.playerSkin);

            Tap("WheelSpinButton", 7f);
            // Either outcome of the spin is accepted: the diamonds shown equal the count, or the
            // skin is unlocked and worn.
            if (wheel.wheelOfFortuneYouEarned.gameObject.activeSelf)
                Assert.Equal(int.Parse(wheel.wheelOfFortuneYouEarned.text.text), hub.diamondCount);
            else
                Assert.True(skinSlice.playerSkin.isUnlocked && skinSlice.playerSkin.isInUse);
            Assert.True(CanTap("WheelRVButton") && CanTap("WheelCloseButton") && !CanTap("WheelSpinButton"));
            // After a spin the wheel button is not ready, waiting for its cooldown.
            Assert.False(Named<ButtonWheelOfFortune>("WheelButton").isReady);
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void PickedKeysOpenOneChestEachAndTheChestsPayTheirDiamonds()
        {
            var hub = Boot();
            var player = new GameObject("Player").AddComponent<BoxCollider>();
            for (int i = 0; i < 2; i++)
            {
                var key = new GameObject("key", typeof(BoxCollider)).AddComponent<KeyObject3DInGame>();
                key.keyRenderer = key.gameObject.AddComponent<MeshRenderer>();
                // Each key gets two trigger messages, yet two keys add only two to the room's
                // total, one per key.
                Engine.SendMessage(key.gameObject, "OnTriggerEnter", player);
                Engine.SendMessage(key.gameObject, "OnTriggerEnter", player);
            }
            var room = ChestRoomManager.instance;
            Assert.Equal(2, room.totalKetToUse);

            Tap("ChestRoomButton");
            Tap("HubChest1", 2f);
            // A second tap on an open chest spends no key and pays nothing more.
            Tap("HubChest1", 2f);                                          // already open: no key spent
            int paid = room.chestRoomElementsList[0].coins;
            Assert.Equal((1, paid), (room.totalKetToUse, hub.diamondCount));
            // With a key still left, the close button is not yet tappable.
            Assert.False(CanTap("ChestRoomCloseButton"));
            Tap("HubChest2", 2f);
            Assert.Equal((0, paid + room.chestRoomElementsList[1].coins), (room.totalKetToUse, hub.diamondCount));
            Tap("HubChest3", 1f);                                          // no key left
            Assert.False(room.chestRoomElementsList[2].isClicked);
            // The video refills the room to three keys.
            Tap("ChestRoomRVButton", 1f);
            Assert.Equal(3, room.totalKetToUse);
            Assert.Empty(Engine.exceptions);
        }
    }
}
