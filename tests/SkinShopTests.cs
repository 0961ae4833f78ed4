// The root-folder skin inventory, the skin shop's coin grid and slots, the chest room and
// the key bank, through the host's scene objects and their buttons.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Builds the skin shop scene over a PlayerPrefs file unique to each test and checks the skin
    /// inventory, the coin and video grids, slot selection, the chest room and the key bank through
    /// its scene objects and buttons. Scene builds and steps once, then returns the
    /// InventoryManager singleton; Restart saves the prefs, resets the engine and rebuilds against
    /// the same file, so tests can check what persists. Tap steps before pressing and not after, so
    /// a press's effects are checked either directly or after a later step or run. Dispose deletes
    /// the prefs file after the base cleanup.
    /// </summary>
    public class SkinShopTests : EngineTest
    {
        /// <summary>
        /// The Guid keeps each test instance's prefs file separate.
        /// </summary>
        readonly string save = Path.Combine(Path.GetTempPath(), "skinshop-" + Guid.NewGuid().ToString("N") + ".prefs");

        public SkinShopTests() => PlayerPrefs.UseFile(save);

        public override void Dispose()
        {
            base.Dispose();
            File.Delete(save);
        }

        static InventoryManager Scene()
        {
            Engine.Build(() => SkinShopScene.Build(new Assets()));
            Engine.Step();
            return InventoryManager.instance;
        }

        // The game saves its PlayerPrefs at quit; a new start reads them back.
        InventoryManager Restart()
        {
            // Saving before the reset writes this run's prefs into the file that UseFile reopens
            // for the new scene.
            PlayerPrefs.Save();
            Engine.Reset();
            PlayerPrefs.UseFile(save);
            return Scene();
        }

        /// <summary>
        /// Single fails if no live button, or more than one, has the name.
        /// </summary>
        static void Tap(string name) { Engine.Step(); Object.FindObjectsOfType<Button>().Single(b => b.name == name).Press(); }

        /// <summary>
        /// Ids are sorted so comparisons ignore unlock order.
        /// </summary>
        static string[] Owned(InventoryManager inv) => inv.GetPlayerSkinList().Select(s => s.id).OrderBy(s => s).ToArray();

        [Fact]
        public void OwnedSkinsTheCurrentSkinAndRVProgressSurviveARestart()
        {
            var inv = Scene();
            Assert.Equal(new[] { "classic" }, Owned(inv));
            // Wearing a skin not yet owned is ignored: the current skin stays classic.
            inv.UseSkin("red");
            Assert.Equal("classic", inv.GetCurrentSkin().id);
            inv.UnlockSkin("red");
            inv.UseSkin("red");
            // Two gold videos are stored as progress of 2; after the restart a third one unlocks
            // gold.
            inv.OnRVWatched(inv.GetSkinOwnOrNot("gold"));
            inv.OnRVWatched(inv.GetSkinOwnOrNot("gold"));

            inv = Restart();
            Assert.Equal(new[] { "classic", "red" }, Owned(inv));
            Assert.Equal(("red", 1, 2), (inv.GetCurrentSkin().id, inv.SkinBoughtQuantity, inv.GetSkinOwnOrNot("gold").CurrentRV));
            inv.OnRVWatched(inv.GetSkinOwnOrNot("gold"));
            Assert.Contains("gold", Owned(inv));
            // A reloaded scene's copy destroys itself: the kept one stays.
            Scene();
            Assert.Same(inv, InventoryManager.instance);
            Assert.Single(Object.FindObjectsOfType<InventoryManager>());
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void CoinGridBuyUnlocksARandomLockedSkinAndWearsItUntilNoneIsLeft()
        {
            var inv = Scene();
            Tap("OpenSkinShop");
            Engine.Step();
            var grid = Object.FindObjectOfType<SkinShopCoinGrid>();
            Assert.Equal(new[] { "Slot_classic", "Slot_red", "Slot_blue", "Slot_green" }, grid.SkinSlots.Select(s => s.name));
            // Costs rise 250, 500, 1000 across the three locked coin skins; each buy adds exactly
            // one new skin, of the currency type, wears it and lights its slot.
            foreach (var cost in new[] { "250", "500", "1000" })
            {
                Assert.Equal(cost, grid.GemsButtonCost.text);
                var before = Owned(inv);
                Tap("SkinShopBuy");
                // Eight seconds of engine time give the purchase's timed steps room to finish
                // before checking.
                Engine.RunSeconds(8f);
                var bought = Owned(inv).Except(before).Single();
                Assert.Equal(SkinType.Currency, inv.GetSkinOwnOrNot(bought).skinType);
                Assert.Equal(bought, PlayerPrefs.GetString(InventoryManager.CURRENT_SKIN));
                var slot = grid.SkinSlots.Single(s => s.skin.id == bought);
                Assert.True(slot.SelectedBorder.activeSelf);
                Assert.Same(slot.skin.icon, slot.icon.overrideSprite);
            }
            // With every grid skin owned, the secondary layout is hidden.
            Assert.False(grid.SecondaryLayout.activeSelf);
            var current = inv.GetCurrentSkin().id;
            // A further buy changes neither the worn skin nor the count of four owned skins.
            Tap("SkinShopBuy");
            Engine.RunSeconds(8f);
            Assert.Equal((current, 4), (inv.GetCurrentSkin().id, inv.GetPlayerSkinList().Count));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void EachRVGridVideoCountsForARandomGridSkinUntilOneUnlocksAndTheButtonComesBack()
        {
            var inv = Scene();
            Tap("OpenSkinShop");
            var button = Object.FindObjectsOfType<Button>().Single(b => b.name == "RVGridRV");
            // Four videos; each time the button must be back after three seconds and is disabled
            // as soon as it is tapped.
            for (int i = 0; i < 4; i++)
            {
                Engine.RunSeconds(3f);
                Assert.True(button.interactable);
                Tap("RVGridRV");
                Assert.False(button.interactable);
            }
            Engine.RunSeconds(3f);
            // The views land on gold or silver, so only their sum is fixed at four; by then at
            // least one video skin is owned and the button is back.
            Assert.Equal(4, inv.GetSkinOwnOrNot("gold").CurrentRV + inv.GetSkinOwnOrNot("silver").CurrentRV);
            Assert.Contains(Owned(inv), id => inv.GetSkinOwnOrNot(id).skinType == SkinType.RV);
            Assert.True(button.interactable);
        }

        [Fact]
        public void TappingAnOwnedSlotWearsItAndALockedOneOnlyShowsIt()
        {
            var inv = Scene();
            Tap("OpenSkinShop");
            var slots = Object.FindObjectsOfType<SkinSlot>();
            // A locked slot only previews: the worn skin stays classic and the slot shows its
            // locked icon.
            Tap("Slot_red");
            Assert.Equal("classic", inv.GetCurrentSkin().id);
            Assert.Same(slots.Single(s => s.name == "Slot_red").skin.lockedIcon, slots.Single(s => s.name == "Slot_red").icon.overrideSprite);
            inv.UnlockSkin("red");
            Tap("Slot_red");
            Assert.Equal("red", PlayerPrefs.GetString(InventoryManager.CURRENT_SKIN));
            // Exactly one border is lit, on the worn slot.
            Assert.Equal(new[] { "Slot_red" }, slots.Where(s => s.SelectedBorder.activeSelf).Select(s => s.name));
            Tap("SkinShopClose");
            // Tapping a slot after the shop is closed leaves red worn.
            Tap("Slot_classic");
            Assert.Equal("red", inv.GetCurrentSkin().id);
        }

        [Fact]
        public void TheChestRoomSpendsTheKeysAndItsThirdChestGivesAChestSkin()
        {
            // Four collected keys; entering the room spends three, leaving one both in memory and
            // in prefs.
            PlayerPrefs.SetInt(KeysManager.TOTAL_COLLECTED_KEY, 4);
            var inv = Scene();
            Tap("OpenChestRoom");
            Tap("ChestRoomEntryButton");
            Assert.Equal((1, 1), (KeysManager.Instance.CurrentKeys, PlayerPrefs.GetInt(KeysManager.TOTAL_COLLECTED_KEY)));
            var chests = Object.FindObjectsOfType<PPChestUI>();
            Assert.Equal(9, chests.Length);
            // The first two chests, even after a short wait, give no chest skin; the third does,
            // and its reward image shows the won skin's icon.
            Tap("PPChest1");
            Tap("PPChest2");
            Engine.RunSeconds(0.2f);
            Assert.DoesNotContain(Owned(inv), id => inv.GetSkinOwnOrNot(id).skinType == SkinType.CHEST);
            Tap("PPChest3");
            var won = inv.GetSkinOwnOrNot(Owned(inv).Single(id => inv.GetSkinOwnOrNot(id).skinType == SkinType.CHEST));
            Image Reward(string chest) => (Image)chests.Single(c => c.name == chest).Get("_RewardImage");
            Assert.Same(won.icon, Reward("PPChest3").sprite);
            // A coin chest shows one of 10, 25 or 50.
            Assert.Contains(((Text)chests.Single(c => c.name == "PPChest1").Get("_amountText")).text, new[] { "10", "25", "50" });
            Tap("PPChest4");
            // A fourth chest shows no reward image.
            Assert.False(Reward("PPChest4").gameObject.activeSelf);
            Engine.RunSeconds(2f);
            Tap("ChestRoomContinue");
            Assert.False(Object.FindObjectOfType<PPChestRoomUI>(true).gameObject.activeSelf);

            inv = Restart();
            // After the restart the remaining key and the won chest skin are still saved.
            Assert.Equal(1, KeysManager.Instance.CurrentKeys);
            Assert.Contains(won.id, Owned(inv));
            Assert.Empty(Engine.exceptions);
        }

        [Fact]
        public void OnceAChestSkinIsOwnedTheGuaranteedPrizeChanceGrowsFifteenPerCentAChest()
        {
            var inv = Scene();
            // With pirate owned, chest 2 never yields a guaranteed prize in 200 draws while chest
            // 9 does; that prize unlocks ninja, and the next draw at 9 is not guaranteed.
            inv.UnlockSkin("pirate");
            var chests = PPChestController.Instance;
            chests.ShowChestRoom(null, null);
            for (int i = 0; i < 200; i++) Assert.False(chests.GetNextPrize(2)._isGaranted);
            Assert.True(chests.GetNextPrize(9)._isGaranted);
            Assert.Contains("ninja", Owned(inv));
            Assert.False(chests.GetNextPrize(9)._isGaranted);
        }

        [Fact]
        public void WithFewerKeysThanNeededTheChestRoomDoesNotOpen()
        {
            // Two keys are below the entry cost: nothing is spent and the room stays closed.
            PlayerPrefs.SetInt(KeysManager.TOTAL_COLLECTED_KEY, 2);
            Scene();
            Tap("OpenChestRoom");
            Tap("ChestRoomEntryButton");
            Assert.Equal(2, KeysManager.Instance.CurrentKeys);
            Assert.False(Object.FindObjectOfType<PPChestRoomUI>(true).gameObject.activeSelf);
        }
    }
}
