// The menus around a level - the progress bars that decide the win and the start button.
using Host;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the progress widgets, each built alone from its prefab with its settings asset set
    /// up first. A counting listener observes the widget's progressionCompletedEvent.
    /// </summary>
    public class MenuTests : EngineTest
    {
        /// <summary>
        /// A fresh asset set for each test, so settings changed in one test do not carry over to
        /// the next.
        /// </summary>
        readonly Assets assets = new Assets();

        /// <summary>Counts the raises of a void SO event, through a listener as a scene holds one.</summary>
        internal static int[] Count(AAGameEvent ev)
        {
            // The count sits in a one-element array so the listener and the caller share it. An
            // int returned by value would not show later raises.
            var n = new int[1];
            var response = new UnityEvent();
            response.AddListener(() => n[0]++);
            Engine.Build(() => new GameObject("listener").AddComponent<AAGameEventListener>().Set("soGameEvent", ev).Set("response", response));
            return n;
        }

        [Fact]
        public void ProgressionFillsTheBarAndAFullBarRaisesCompletedOnce()
        {
            var settings = assets.Get<MenuManagerSettings>("");
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR;
            // INIT is called after the field is set, so the settings are read with the bar type
            // this test needs.
            settings.INIT();
            var barSettings = assets.Get<ProgressBarSettings>("");
            barSettings.useDotweenToAnimProgressionBar = true;
            barSettings.INIT();
            FillImage bar = null;
            Engine.Build(() => bar = Prefab.Fill(assets, Prefab.Child<FillImage>(null, "FillImage")));
            var completed = Count(bar.progressionCompletedEvent);
            Engine.Step();

            // Init(3, 2) means level 3 with two steps. The texts show "LEVEL 3" and the next
            // level, 4.
            bar.Init(3, 2);
            Assert.Equal("LEVEL 3", ((TMP_Text)bar.Get("textLevel")).text);
            Assert.Equal("4", ((TMP_Text)bar.Get("textNextLevel")).text);
            // One increment of two fills to 0.5. The fill animates, so it is only read after a
            // second has run.
            bar.Increment();
            Engine.RunSeconds(1f);
            Assert.Equal(0.5f, bar.fillImage.fillAmount, 3);
            Assert.Equal(0, completed[0]);

            bar.Increment();
            Engine.RunSeconds(1f);
            // The second increment fills the bar completely. It raises completed once and paints
            // the right-hand circle in the settings' circle colour.
            Assert.Equal(1f, bar.fillImage.fillAmount, 3);
            Assert.Equal(1, completed[0]);
            Assert.Equal(barSettings.colorCircle, ((Image)bar.Get("imageRoundRight")).color);

            // An extra increment and a forced full progression on a bar that is already full must
            // not raise completed again.
            bar.Increment();
            bar.ForceProgression(1f);
            Engine.RunSeconds(1f);
            Assert.Equal(1, completed[0]);
        }

        [Fact]
        public void IconBarCountsStepsInItsTextAndAFullBarRaisesCompletedOnce()
        {
            var settings = assets.Get<MenuManagerSettings>("");
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR_ICON;
            settings.INIT();
            var iconSettings = assets.Get<ProgressBarIconSettings>("");
            iconSettings.showTextProgression = true;
            iconSettings.INIT();
            FillImageWithIcon bar = null;
            Engine.Build(() => bar = Prefab.Fill(assets, Prefab.Child<FillImageWithIcon>(null, "FillImageWithIcon")));
            var completed = Count(bar.progressionCompletedEvent);
            Engine.Step();

            bar.Setup();
            // Three steps here. Without a delay, two increments set the fill to 2/3 (about 0.667)
            // and the text to "2/3".
            bar.Init(2, 3);
            bar.Increment();
            bar.Increment();
            Assert.Equal(2f / 3f, bar.fillImage.fillAmount, 3);
            Assert.Equal("2/3", ((TMP_Text)bar.Get("textProgression")).text);
            Assert.Equal(0, completed[0]);

            // Two further increments make four against three steps. The bar stays clamped at 1 and
            // "3/3", and completed is raised only once.
            bar.Increment();
            bar.Increment();
            Assert.Equal(1f, bar.fillImage.fillAmount, 3);
            Assert.Equal("3/3", ((TMP_Text)bar.Get("textProgression")).text);
            Assert.Equal(1, completed[0]);
        }

        [Fact]
        public void GridStepsLightUpOneByOneAndTheLastRaisesCompleted()
        {
            var settings = assets.Get<MenuManagerSettings>("");
            settings.PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.GRIDS;
            settings.INIT();
            UIGridManager grid = null;
            var steps = new System.Collections.Generic.List<GridProgressionElement>();
            Engine.Build(() =>
            {
                grid = Prefab.Fill(assets, Prefab.Child<UIGridManager>(null, "Grid"));
                // Four step elements are created, but Init below asks for three. This checks that
                // the surplus one is hidden.
                for (int i = 0; i < 4; i++)
                    steps.Add(Prefab.Fill(assets, Prefab.Child<GridProgressionElement>(grid.transform, "step" + i)));
                grid.Set("gridProgressionElements", steps);
            });
            var completed = Count(grid.progressionCompletedEvent);
            Engine.Step();

            grid.Init(2, 3);
            Assert.False(steps[3].gameObject.activeSelf);
            // Both values of the flag light a step. After these two calls, the first two steps are
            // lit.
            grid.Increment(false);
            grid.Increment(true);
            Assert.Equal(new[] { true, true, false }, steps.GetRange(0, 3).ConvertAll(e => e.unlockedGO.activeSelf));
            Assert.Equal(0, completed[0]);
            // Decrementing by one turns off the last lit step, leaving only the first.
            grid.DecrementProgression(1);
            Assert.Equal(new[] { true, false, false }, steps.GetRange(0, 3).ConvertAll(e => e.unlockedGO.activeSelf));
            // Two more increments light steps two and three. Reaching the third step of three
            // raises completed once.
            grid.Increment(false);
            grid.Increment(false);
            Assert.Equal(1, completed[0]);
            Assert.True(steps[2].unlockedGO.activeSelf);
        }
    }
}

// The menu canvas from the host (MenuScene), driven by the SO events the GameManager raises.
namespace Game.Tests
{
    using System;
    using System.IO;
    using TalraTia.Tech;
    using TalraTia.Tech.Items;
    using TalroDor.DrawClimber;
    using TalroDor.Internal;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Tests of the menu canvas that MenuScene builds, driven only by raising the SO events that
    /// the game side would raise. As a SavedGameTest, each test writes to its own BinaryPrefs file.
    /// </summary>
    public class MenuFlowTests : SavedGameTest
    {
        readonly Assets assets = new Assets();
        /// <summary>
        /// Registered under Data/Coins so the menus load this instance. The tests read the amount
        /// granted straight from it.
        /// </summary>
        readonly Currency coins;
        /// <summary>
        /// Assigned by the Loading scene callback when scene 0 loads in the constructor.
        /// </summary>
        MenuScene.Menus menus;

        public MenuFlowTests()
        {
            coins = Inspector.Asset<Currency>("Coins");
            coins.id = 1;
            Resources.Register("Data/Coins", coins);
            // These static singletons are not part of what the engine reset clears. They are
            // nulled so each test starts without another test's handlers.
            ABTestHandler.instance = null;
            ABTestHandler.isInit = false;
            MyAdsManager.sInstance = null;
            QuadaNo.instance = null;
            assets.Get<CurrentLevel>("currentLevel").currentLevel = 4;
            assets.Get<CurrentLevel>("currentLevel").INIT();
            // With this flag on, home shows a start button that the player must tap.
            assets.Get<GlobalBool>("useButtonToStart").value = true;
            // Scene 0 builds the AB test handler and its QuadaNo object before the menus, so the
            // menus find them ready. Scene 1 is registered empty.
            SceneManager.Register(0, "Loading", () =>
            {
                // The AB tests are ready before the menu loads, as after the boot scene.
                ABTestHandler.instance = assets.Add<ABTestHandler>(new GameObject("ABTestHandler"));
                QuadaNoTests.QuadaNoObject(assets);
                menus = MenuScene.Build(assets);
            });
            SceneManager.Register(1, "Main", () => { });
            // Loads scene 0 and runs it so the menu is in place before any test body runs.
            SceneManager.LoadScene(0);
            Engine.Run(2);
            Engine.Step();
        }


        void Raise(string name) => assets.Get<AAGameEvent>(name).Raise();

        [Fact]
        public void HomeShowsLevelStartButtonAndCoinsThenTheTapRaisesTheStartEvent()
        {
            var started = MenuTests.Count(assets.Get<AAGameEvent>("onClickedStartButton"));
            // The arguments 4 and 0 are expected to set the bar's label to "LEVEL 4".
            assets.Get<AAGameEventIntInt>("initMenuManager").Raise(4, 0);
            Raise("onGameManagerStarted");
            Engine.RunSeconds(1f);
            Assert.Empty(Engine.exceptions);
            var bar = (FillImage)menus.panelInGame.Get("fillImage");
            Assert.Equal("LEVEL 4", ((TMP_Text)bar.Get("textLevel")).text);
            var start = (UIButtonStart)menus.panelInGame.Get("buttonStart");
            Assert.True(start.gameObject.activeInHierarchy);
            Assert.True(((CanvasGroup)menus.rewardManager.Get("coinParent")).gameObject.activeSelf);
            // Tapping the start button must raise onClickedStartButton exactly once.
            start.OnClicked();
            Assert.Equal(1, started[0]);
        }

        /// <summary>
        /// Plays a winning level: the start event, one onCollectCoin per coin, then the completion
        /// for level 4. It then waits out the success panel's delay plus 1.5 seconds so the panel
        /// has opened.
        /// </summary>
        void Win(int coinsEarned, int score = 0)
        {
            Raise("onGameManagerStarted");
            for (int i = 0; i < coinsEarned; i++) Raise("onCollectCoin");
            assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent").Raise(4, true, score);
            Engine.RunSeconds(assets.Get<PanelSuccessSettings>("").delay + 1.5f);
        }

        [Fact]
        public void SuccessOffersTheRewardAndTheClaimAddsTheCoinsOnceThenLoadsTheNextLevel()
        {
            var next = MenuTests.Count(assets.Get<AAGameEvent>("onClickedNextLevelButton"));
            Win(3);
            var reward = menus.panelSuccess.uiCollectRewardContainer;
            Assert.True(reward.gameObject.activeInHierarchy);
            Assert.True(reward.claimRvBtn.gameObject.activeInHierarchy);
            Assert.True(reward.noThanksBtn.gameObject.activeInHierarchy);
            // The three collected coins are not credited while the reward is only offered.
            Assert.Equal(0.0, coins.currentAmount);

            reward.OnClickedNoThanks();
            // After the first tap, No Thanks is no longer interactable, so a second tap cannot
            // grant the reward again.
            Assert.False(reward.noThanksBtn.interactable);
            Engine.RunSeconds(15f);
            Assert.Empty(Engine.exceptions);
            // After 15 seconds the balance is 3, not 6: the coins were credited once. The next
            // level was requested once.
            Assert.Equal(3.0, coins.currentAmount);
            Assert.Equal(1, next[0]);
        }

        [Fact]
        public void ChestRoomOpensInsteadOfTheNextLevelOnlyWithEnoughKeys()
        {
            var next = MenuTests.Count(assets.Get<AAGameEvent>("onClickedNextLevelButton"));
            PlayerPrefs.SetInt(TalraTia.Tech.ChestRoom.ChestRoomKeysManager.TOTAL_COLLECTED_KEY, 2);
            Win(0);
            var button = menus.panelSuccess.buttonNextLevel;
            Assert.True(button.gameObject.activeInHierarchy);
            button.OnClicked();
            // With 2 keys, the next-level button goes straight to the next level.
            Assert.Equal(1, next[0]);

            PlayerPrefs.SetInt(TalraTia.Tech.ChestRoom.ChestRoomKeysManager.TOTAL_COLLECTED_KEY, 3);
            UnityEngine.Object.DestroyImmediate(TalraTia.Tech.ChestRoom.ChestRoomKeysManager.Instance.gameObject);
            button.OnClicked();
            // With 3 keys, the same button raises nothing. It opens the chest room instead and
            // resets the stored key count to 0.
            Assert.Equal(1, next[0]);
            Assert.Equal(0, PlayerPrefs.GetInt(TalraTia.Tech.ChestRoom.ChestRoomKeysManager.TOTAL_COLLECTED_KEY));
        }

        [Fact]
        public void GameOverShowsTheReasonAndItsButtonRetries()
        {
            var next = MenuTests.Count(assets.Get<AAGameEvent>("onClickedNextLevelButton"));
            Raise("onGameManagerStarted");
            // The reason is raised before the failed completion, so the panel can show it when it
            // opens.
            assets.Get<AAGameEventString>("gameOverWhyEvent").Raise("TOO SLOW");
            assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent").Raise(4, false, 0);
            Engine.RunSeconds(assets.Get<PanelGameOverSettings>("").delay + 1.5f);
            Assert.Empty(Engine.exceptions);
            var panel = menus.panelGameOver;
            // Only the game-over panel is visible (alpha 1), and the success panel stays at 0.
            Assert.Equal((1f, 0f), (panel.container.GetCanvasGroup().alpha, menus.panelSuccess.container.GetCanvasGroup().alpha));
            Assert.Equal("TOO SLOW", ((TMP_Text)panel.tutoGameOver.Get("text")).text);
            // The retry button raises the same onClickedNextLevelButton event that the success
            // panel uses.
            panel.buttonNextLevel.OnClicked();
            Assert.Equal(1, next[0]);
        }

        [Fact]
        public void BestScoreIsKeptAndTheNewBestShowsOnlyWhenBeaten()
        {
            int shown = 0;
            menus.menuManager.onBestScoreUpdated.AddListener(s => shown++);
            var addPoint = assets.Get<AAGameEventInt>("addPoint");
            // The best score comes from the points added here, not from the completion's score
            // argument. Win passes 0, yet the best becomes 7.
            addPoint.Raise(7);
            Win(0);
            Assert.Equal((7, 1), (PlayerPrefs.GetInt("BEST_SCORE"), shown));

            assets.Get<GlobalInt>("score").value = 0;
            addPoint.Raise(5);
            // The failed level with 5 points leaves the best at 7 and shows no new best. The
            // completion also resets the running score to 0.
            assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent").Raise(5, false, 5);
            Assert.Equal((7, 1, 0), (PlayerPrefs.GetInt("BEST_SCORE"), shown, assets.Get<GlobalInt>("score").value));
        }
    }
}
