// The menu canvas: IMenuManager (MenuManager) with its panels - the in-game HUD with its
// three progress bars, start button and tutorial; the success panel with the reward popup; the
// game-over panel with the continue popup; confetti, ranking, stars, munition - and the coin HUD
// (RewardManager), as the canvas prefab holds them. Every settings singleton the menus read is
// registered; the HUD shows the BAR progress bar. The prefab's fields are filled by Prefab.Fill;
// SO fields take the shared asset of that name (Assets.Wire), so they meet the GameManager's
// events. Listeners relay the GameManager's events to the panels, as the scene's listener objects
// do. Build runs inside Engine.Build or a scene builder, as a scene load does.
using System;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Host
{
    public static class MenuScene
    {
        /// <summary>What Build made: the menu manager and the panels the GameManager's events reach.</summary>
        public class Menus
        {
            public TalroDor.Internal.MenuManager menuManager;
            public UIPanelInGame panelInGame;
            public UIPanelSuccess panelSuccess;
            public UIPanelGameOver panelGameOver;
            public RewardManager rewardManager;
        }

        static readonly Type[] settingsTypes =
        {
            typeof(MenuManagerSettings), typeof(ProgressBarSettings), typeof(ProgressBarGridSettings),
            typeof(ProgressBarIconSettings), typeof(GridBonusSettings), typeof(PanelSuccessSettings),
            typeof(PanelGameOverSettings), typeof(ButtonNextLevelSettings), typeof(ButtonRvClaimSettings),
            typeof(ButtonStartSettings), typeof(RewardManagerSettings), typeof(StarPanelSettings),
        };

        /// <summary>Builds the menu canvas and the coin HUD (call inside Engine.Build, as a scene load does).</summary>
        public static Menus Build(Assets assets)
        {
            foreach (var t in settingsTypes)
                ((SOSSingletonBase)assets.Get(t, "")).INIT();
            assets.Get<MenuManagerSettings>("").PROGRESSION_BAR_TYPE = PROGRESSION_BAR_TYPE.BAR;
            assets.Get<GlobalBool>("useRewardManager").value = true;

            var m = new Menus();
            var canvas = new GameObject("MenuManager", typeof(RectTransform));
            m.panelInGame = Prefab.Child<UIPanelInGame>(canvas.transform, "uiPanelInGame");
            m.menuManager = canvas.AddComponent<TalroDor.Internal.MenuManager>();
            Assets.Set(m.menuManager, "uiPanelInGame", m.panelInGame.gameObject);
            Prefab.Fill(assets, m.menuManager, 0);
            Prefab.Fill(assets, m.panelInGame, 0);
            // The start button's object holds its canvas group; the menu manager registers that object
            // as the button the GameManager shows.
            var start = (UIButtonStart)Assets.Field(typeof(UIPanelInGame), "buttonStart").GetValue(m.panelInGame);
            Assets.Set(start, "canvasGroup", start.gameObject.AddComponent<CanvasGroup>());
            Assets.Set(m.menuManager, "buttonStartGO", start.gameObject);
            m.panelSuccess = (UIPanelSuccess)Assets.Field(typeof(IMenuManager), "uiPanelSuccess").GetValue(m.menuManager);
            m.panelGameOver = (UIPanelGameOver)Assets.Field(typeof(IMenuManager), "uiPanelGameOver").GetValue(m.menuManager);

            // The race bar on the HUD: its ends at x 0 and 100, an icon for each racer.
            var bar = Prefab.Child<RectTransform>(m.panelInGame.transform, "RaceProgression");
            var ends = new[] { Prefab.Child<RectTransform>(bar, "refPos0"), Prefab.Child<RectTransform>(bar, "refPos1") };
            ends[1].localPosition = new Vector3(100, 0, 0);
            foreach (var racer in new[] { "Player", "Challenger" })
            {
                var icon = Prefab.Child<UIRaceProgression>(bar, "Icon" + racer);
                Assets.Set(icon, "refPos0", ends[0]);
                Assets.Set(icon, "refPos1", ends[1]);
                Assets.Set(icon, "progression", assets.Get<GlobalFloat>("progression" + racer));
                Assets.Set(icon, "useThisIcon", assets.Get<GlobalBool>("useIcon" + racer));
                assets.Get<GlobalBool>("useIcon" + racer).value = true;
                MainScene.On(icon.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), icon.OnGameManagerStarted);
                MainScene.On(icon.gameObject, assets.Get<AAGameEvent>("soUpdateEvent"), icon.OnUpdate);
            }

            var coins = new GameObject("RewardManager", typeof(RectTransform));
            m.rewardManager = coins.AddComponent<RewardManager>();
            CoinUI coinUI = Engine.Asset(() => new GameObject("CoinUI", typeof(RectTransform)).AddComponent<CoinUI>());
            coinUI.InitTransform();
            Assets.Set(m.rewardManager, "coinUIPrefab", coinUI);
            Prefab.Fill(assets, m.rewardManager, 0);

            // The prefab's buttons, their onClick wired to the panels. Those that Show activates
            // start inactive, fading with a canvas group of their own; so does the continue popup.
            Prefab.Tap(start, start.OnClicked);
            var reward = m.panelSuccess.uiCollectRewardContainer;
            Prefab.Tap(Hidden(reward.claimBtn), reward.OnClickedClaim);
            Prefab.Tap(Hidden(reward.claimRvBtn), reward.OnClickedClaimX5);
            Prefab.Tap(reward.noThanksBtn, reward.OnClickedNoThanks).gameObject.SetActive(false);
            reward.gameObject.SetActive(false);
            // The endgame tests' copy of the reward: under their flags the panel waits for the finale.
            var helper = m.panelSuccess.gameObject.AddComponent<TalroDor.DrawClimber.UIPAnelSuccessABTestHelper>();
            helper.UIPanelSuccess = m.panelSuccess;
            helper.DefaultContainer = reward;
            helper.ABTestContainer = Object.Instantiate(reward, reward.transform.parent);
            helper.ABTestContainer.name = "uiCollectRewardContainerABTest";
            foreach (var next in new[] { m.panelSuccess.buttonNextLevel, m.panelGameOver.buttonNextLevel })
                Prefab.Tap(Hidden(next), next.OnClicked);
            m.panelGameOver.continueScreen.gameObject.SetActive(false);
            ((Component)Assets.Field(typeof(IMenuManager), "_continueScreen").GetValue(m.menuManager)).gameObject.SetActive(false);

            var mm = m.menuManager;
            On<AAGameEventListener>(canvas, assets.Get<AAGameEvent>("onGameManagerStarted"),
                R(m.panelInGame.OnGameManagerStarted, mm.OnGameManagerStarted, m.rewardManager.OnGameManagerStarted));
            On<AAGameEventListenerBool>(canvas, assets.Get<AAGameEventBool>("gameHasStartedEvent"),
                R<bool>(m.panelInGame.OnGameHasStarted, mm.OnGameStarted, m.rewardManager.OnGameHasStarted));
            On<AAGameEventListener>(canvas, assets.Get<AAGameEvent>("onWinAnimationDone"), R(m.panelSuccess.ShowSuccessPanel));
            var completed = new UnityEvent<int, bool, int>();
            completed.AddListener(mm.OnLevelCompleted);
            completed.AddListener(m.panelSuccess.OnLevelCompleted);
            completed.AddListener(m.panelGameOver.OnLevelCompleted);
            completed.AddListener(m.rewardManager.OnLevelCompleted);
            On<AAGameEventListenerIntBoolInt>(canvas, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), completed);
            On<AAGameEventListenerString>(canvas, assets.Get<AAGameEventString>("gameOverWhyEvent"), R<string>(m.panelGameOver.GameOverWhy));
            var init = new UnityEvent<int, int>();
            init.AddListener((l, s) => mm.Init(l, s));
            On<AAGameEventListenerIntInt>(canvas, assets.Get<AAGameEventIntInt>("initMenuManager"), init);
            On<AAGameEventListener>(canvas, assets.Get<AAGameEvent>("incrementProgression"), R(() => mm.IncrementProgression()));
            On<AAGameEventListenerFloat>(canvas, assets.Get<AAGameEventFloat>("forceProgression"), R<float>(p => mm.ForceProgression(p)));
            On<AAGameEventListenerInt>(canvas, assets.Get<AAGameEventInt>("addPoint"), R<int>(mm.OnAddPoint));
            On<AAGameEventListener>(canvas, assets.Get<AAGameEvent>("onCollectCoin"), R(m.rewardManager.OnCollectCoin));

            // The IMenuManager's relays, wired to the HUD in the prefab.
            mm.initProgressionEvent.AddListener((l, s) => m.panelInGame.Init(l, s));
            mm.incrementProgressionVoidEvent.AddListener(() => m.panelInGame.Increment());
            mm.forceProgressionEvent.AddListener(p => m.panelInGame.ForceProgression(p));
            mm.doOnStart.AddListener(m.panelInGame.DOOnStart);
            mm.onScoreUpdated.AddListener(s => m.panelInGame.OnScoreUpdated());
            LevelObjects.Panels(assets, canvas, m);
            UpgradeScene.Build(assets, canvas);
            ShopScene.Build(assets, canvas.transform);
            RVScene.Build(assets, m);
            return m;
        }

        static T Hidden<T>(T button) where T : Component
        {
            Assets.Set(button, "canvasGroup", button.gameObject.AddComponent<CanvasGroup>());
            button.gameObject.SetActive(false);
            return button;
        }

        internal static UnityEvent R(params UnityAction[] calls)
        {
            var e = new UnityEvent();
            foreach (var c in calls) e.AddListener(c);
            return e;
        }

        internal static UnityEvent<T> R<T>(params UnityAction<T>[] calls)
        {
            var e = new UnityEvent<T>();
            foreach (var c in calls) e.AddListener(c);
            return e;
        }

        internal static void On<TListener>(GameObject go, ScriptableObject gameEvent, UnityEventBase response) where TListener : Component
        {
            var listener = go.AddComponent<TListener>();
            Assets.Set(listener, "soGameEvent", gameEvent);
            Assets.Set(listener, "response", response);
        }
    }
}
