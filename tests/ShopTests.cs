// The skins shop in the host's menu canvas - buying with coins at a rising price, the
// video unlock, the worn skin on the player's climber across a restart, the shop button's badge,
// and the wheel and free-chest buttons asking the RV canvas for their modules.
using System;
using System.IO;
using System.Linq;
using Host;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using TalraTia.Tech.RVModules;
using TalraTia.Tool.Shop;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Exercises the skins shop through taps on live buttons after booting a race level with a save
    /// file and a chosen coin balance, then checks coins, collected and worn skins, page texts, the
    /// climber's body and the shop button's badge and visibility. Boot points BinaryPrefs at the
    /// test's save path before the game starts, so a second RaceTests.Boot in the same test reads
    /// back what the first wrote. Tap requires the button to be active and interactable before
    /// pressing, so a hidden or disabled button fails with its name rather than being skipped.
    /// </summary>
    public class ShopTests : SavedGameTest
    {
        Assets assets;



        GameManager Boot(int level, double coins)
        {
            var gm = RaceTests.Boot(level, out assets, a => BinaryPrefs.FilePath = save);
            CurrencyManager.Instance.MainCurrency.SetValue(coins);
            return gm;
        }

        /// <summary>
        /// Returns null instead of throwing when no active, enabled button has the name, which lets
        /// tests assert that a button is absent.
        /// </summary>
        static Button Live(string name) => UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.isActiveAndEnabled);

        static void Tap(string name)
        {
            var button = Live(name);
            Assert.True(button != null && button.interactable, name + " is not there to tap");
            button.Press();
            Engine.Step();
        }

        static Skin Skin(string name) => Resources.Load<Skin>("Data/" + name);

        static CategoryData Category(string name) => Resources.Load<CategoryData>("Data/" + name);

        /// <summary>
        /// Reads a TextMeshPro child of the category's page; GameObject.Find only sees active
        /// objects, so the page must be open.
        /// </summary>
        static string PageText(string category, string child) =>
            GameObject.Find("ShopPage" + category).transform.Find(child).GetComponent<TextMeshProUGUI>().text;

        [Fact]
        public void CoinsBuyTheFirstSkinLeftAtARisingPriceAndAShortPurseChangesNothing()
        {
            Boot(2, 120);
            Tap("ShopButton");
            // The first coin skin costs 50.
            Assert.Equal("50", PageText("ClimbersCoins", "Price"));

            // 120 - 50 = 70 coins; the purchase also makes Red the worn climber, and the price
            // rises to 100.
            Tap("ShopBuyClimbersCoins");
            Assert.Equal(70, CurrencyManager.Instance.MainCurrency.currentAmount);
            Assert.True(Skin("Red").IsCollected);
            Assert.Same(Skin("Red"), Shop.Instance.currentlyUsedSkins[Category("Climbers")]);
            Assert.Equal("100", PageText("ClimbersCoins", "Price"));
            Assert.Equal("Red (owned), Blue, Gold", PageText("ClimbersCoins", "Skins"));

            // With 70 coins against a price of 100 the second tap changes nothing: coins, Blue's
            // state, the worn skin and the price all stay.
            Tap("ShopBuyClimbersCoins");
            Assert.Equal(70, CurrencyManager.Instance.MainCurrency.currentAmount);
            Assert.False(Skin("Blue").IsCollected);
            Assert.Same(Skin("Red"), Shop.Instance.currentlyUsedSkins[Category("Climbers")]);
            Assert.Equal("100", PageText("ClimbersCoins", "Price"));
        }

        [Fact]
        public void TheVideoUnlocksASkinWithoutCoinsAndTheClimberWearsItAtOnce()
        {
            var gm = Boot(2, 0);
            Tap("ShopButton");
            // The climbers video button is not live on the first page; the right arrow brings it
            // into reach.
            Assert.Null(Live("ShopVideoClimbersVideo"));
            Tap("ShopRightArrow");
            Assert.True(ShopCategoryScrolling.Instance.LeftButton.interactable);
            Assert.Equal(Color.white, ShopCategoryScrolling.Instance.CategoryTexts[1].color);

            Tap("ShopVideoClimbersVideo");
            // Engine.Run lets the video finish before the reward is checked.
            Engine.Run(3);
            // One video unlocks one skin: Ninja but not Robot.
            Assert.True(Skin("Ninja").IsCollected);
            Assert.False(Skin("Robot").IsCollected);
            Assert.Same(Skin("Ninja"), Shop.Instance.currentlyUsedSkins[Category("Climbers")]);
            // The climber's body is swapped at once for an instance of the Ninja body, with no
            // coins spent.
            Assert.Equal("Ninja body(Clone)", ((Transform)gm.player.Get("playerBody")).name);
            Assert.Equal(0, CurrencyManager.Instance.MainCurrency.currentAmount);

            Tap("ShopClose");
            Assert.Null(Live("ShopRightArrow"));
        }

        [Fact]
        public void TheVideoButtonComesBackWithTheNextLoadedVideoForASecondSkin()
        {
            Boot(2, 0);
            Tap("ShopButton");
            Tap("ShopRightArrow");
            Tap("ShopVideoClimbersVideo");
            // Right after the tap the button is live but not interactable; one step later it can
            // be tapped again for the next video.
            Assert.False(Live("ShopVideoClimbersVideo").interactable);
            Engine.Step();
            Tap("ShopVideoClimbersVideo");
            Engine.Run(3);
            Assert.True(Skin("Robot").IsCollected);
        }

        [Fact]
        public void TheWornSkinDressesTheClimberOnTheNextLevelAndAfterARestart()
        {
            Boot(2, 50);
            Tap("ShopButton");
            Tap("ShopBuyClimbersCoins");
            Tap("ShopClose");

            // Reboots to level 3 on the same save file, so the bought Red skin and its shoe come
            // back from storage onto the climber.
            var gm = RaceTests.Boot(3, out assets, a => BinaryPrefs.FilePath = save);
            Assert.True(Skin("Red").IsCollected);
            Assert.Equal("Red body(Clone)", ((Transform)gm.player.Get("playerBody")).name);
            Assert.Equal(Skin("Red").shoe, gm.player.Get("newHandPrefab"));

            // UnBuyEverySkins(true) clears both ownership and the worn-skin map.
            Shop.Instance.UnBuyEverySkins(true);
            Assert.False(Skin("Red").IsCollected);
            Assert.Empty(Shop.Instance.currentlyUsedSkins);
        }

        [Fact]
        public void TheShopButtonShowsUntilTheStartWithABadgeWhenCoinsCoverThePrice()
        {
            // 49 coins are one short of the 50 price, so the badge is off.
            Boot(2, 49);
            var button = Live("ShopButton").GetComponent<ShopButton>();
            Assert.True(button.GetComponent<Canvas>().enabled && button.graphicRaycaster.enabled);
            Assert.False(button.Notification.activeSelf);
            Assert.Equal("Climbers", button.text.text);

            CurrencyManager.Instance.MainCurrency.SetValue(50);
            // Deactivating and reactivating the button is what makes the badge reflect the new
            // balance of 50 here.
            button.gameObject.SetActive(false);
            button.gameObject.SetActive(true);
            Assert.True(button.Notification.activeSelf);
            Tap("ShopButton");
            // Opening the shop clears the badge.
            Assert.False(button.Notification.activeSelf);

            Tap("ShopClose");
            RaceTests.DrawStep(GameManager.instance, assets);
            // Once drawing starts, the shop button's canvas and raycaster are both off: hidden and
            // untappable.
            Assert.False(button.GetComponent<Canvas>().enabled || button.graphicRaycaster.enabled);
        }

        [Fact]
        public void TheWheelAndFreeChestButtonsAskTheRVCanvasForTheirModules()
        {
            Boot(2, 0);
            var asked = new System.Collections.Generic.List<string>();
            // The hook records each request's message; finally clears it so later tests run with
            // no handler.
            RVWrapper.OnStartRVModule = (ok, message) => asked.Add(message);
            try
            {
                Tap("ButtonWOF");
                Tap("FreeChestButton");
            }
            finally { RVWrapper.OnStartRVModule = null; }
            // Only the last word of each message is compared, in tap order.
            Assert.Equal(new[] { "WheelOfFortune", "FreeChest" }, asked.Select(m => m.Split(' ').Last()));
        }
    }
}
