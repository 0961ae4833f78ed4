// The home screen's upgrades. In the menu canvas, kept across loads: the UpgradeManager
// with its speed, arms and offline-earnings UpgradeButtons (level, price, hand tutorial, a Button to
// tap), and the offline-earnings popup with its claim buttons. Each button writes its VALUE_TO_USE
// into the asset its reader holds: the racers' upgrade_speedValue and upgrade_armsStrenghtValue, the
// popup's; the arms level is the ArmUpgradePack's. In the main scene the camera parent and the
// player answer onUpgradeCompetence; the camera's zoom gives the panel back at its end.
// --hours-away N moves the saved last opening back N hours with the game's own Add1Hour (the game
// reads DateTime.Now itself), before the popup wakes.
using System.Collections.Generic;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class UpgradeScene
    {
        public static int hoursAway;

        /// <summary>The panel and the popup, children of the menu canvas (inside its scene build).</summary>
        public static void Build(Assets assets, GameObject canvas)
        {
            for (; hoursAway > 0; hoursAway--) UICollectOfflineEarningsContainer.Add1Hour();
            assets.Get<GlobalBool>("useUpgradeManager").value = true;
            assets.Get<GlobalListColor>("colors").value = new List<Color> { Color.white };
            assets.Get<GlobalListColor>("RVColors").value = new List<Color> { Color.green };

            var panel = Panel<UpgradeManager>(assets, canvas, "UpgradeManager");
            var buttons = new List<UpgradeButton>
            {
                Button<SpeedUpgradeButton>(assets, panel, "SPEED", "speedUpgradeLevel", "upgrade_speedValue", "SpeedUpgrade"),
                Button<ArmsButton>(assets, panel, "ARMS", "armUpgradeLevel", "upgrade_armsStrenghtValue", "ArmsUpgrade"),
                Button<OfflineEarningsUpgradeButton>(assets, panel, "OFFLINE EARNINGS ", "offlineEarningsUpgradeLevel", "upgrade_offlineEarningsValue", "OfflineEarningsUpgrade"),
            };
            Assets.Set(panel, "buttons", buttons);
            Listen(assets, panel);
            // The other variant, kept instead under the incremental-ink AB test: one panel, a button
            // per upgrade selecting it, and one buy button.
            var incremental = Panel<UpgradeManager>(assets, canvas, "UpgradeManager Incremental");
            Listen(assets, Assets.Set(incremental, "IncrementalPanelView", View(assets, incremental)));

            var popup = Panel<UICollectOfflineEarningsContainer>(assets, canvas, "UICollectOfflineEarningsContainer");
            Assets.Set(popup, "VALUE_TO_USE", assets.Get<GlobalFloat>("upgrade_offlineEarningsValue"));
            Prefab.Fill(assets, popup);
            foreach (var c in new[] { popup.claimBtn, popup.claimRvBtn }) c.canvasGroup = c.gameObject.AddComponent<CanvasGroup>();
            Prefab.Tap(popup.claimBtn.gameObject, "OfflineClaim", popup.OnClickedClaim);
            Prefab.Tap(popup.claimRvBtn.gameObject, "OfflineClaimX5", popup.OnClickedClaimX5);
            MainScene.On(popup.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), popup.OnGameManagerHasStarted);
        }

        /// <summary>The player prefab's listener of the upgrades (its particles).</summary>
        public static void PlayerPrefab(Assets assets, Player p) => MainScene.On(p.gameObject, assets.Get<AAGameEventString>("onUpgradeCompetence"), p.OnUpgradeCompetence);

        /// <summary>The race camera's parent: its zoom on an upgrade, then the panel given back.</summary>
        public static void CameraParent(Assets assets, GameObject parent, Camera cam)
        {
            assets.Get<GlobalFloat>("cameraScale").value = 1f;
            var c = assets.Add<MainCameraParent>(parent);
            Assets.Set(c, "smoothTransform", parent.GetComponent<PathologicalGames.SmoothTransformConstraint>());
            Assets.Set(c, "cam", cam);
            c.mainCamera = cam;
            MainScene.On(parent, assets.Get<AAGameEventString>("onUpgradeCompetence"), c.OnUpgradeCompetence);
        }

        static void Listen(Assets assets, UpgradeManager panel)
        {
            Assets.Set(panel, "gameHasStarted", assets.Get<GlobalBool>("gameIsStarted"));
            MainScene.On(panel.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), panel.OnGameManagerStarted);
            MainScene.On(panel.gameObject, assets.Get<AAGameEventBool>("gameHasStartedEvent"), panel.OnGameStarted);
            MainScene.On(panel.gameObject, assets.Get<AAGameEventString>("onUpgradeCompetence"), panel.OnUpgrade);
            MainScene.On(panel.gameObject, assets.Get<AAGameEvent>("OnAnimCamUpgradeUICompleted"), panel.OnAnimCamUpgradeCompleted);
        }

        static IncrementalPanelView View(Assets assets, UpgradeManager panel)
        {
            var view = Prefab.Child<IncrementalPanelView>(panel.transform, "IncrementalPanelView");
            var go = view.gameObject;
            go.SetActive(false);
            foreach (var f in new[] { "onUpgradeCompetence", "onShowHandTutoUpgrade", "onHideHandTutoUpgrade", "onUpdateCoinEvent" })
                Assets.Set(view, "_" + f, assets.Get(Assets.Field(view.GetType(), "_" + f).FieldType, f == "onUpdateCoinEvent" ? "OnUpdateCoinEvent" : f));
            Prefab.Fill(assets, view);
            Prefab.Tap(view.Get<Button>("_buyButton").gameObject, "IncrementalBuy", view.OnClicked).gameObject.AddComponent<Animator>();
            Prefab.Tap(view.Get<Button>("_rvButton").gameObject, "IncrementalBuyRV", view.OnClicked).gameObject.AddComponent<Animator>();
            view.Buttons = new List<IncrementalPanelButton>
            {
                Config(assets, go, "SPEED", "speedUpgradeLevel", "upgrade_speedValue", true),
                Config(assets, go, "INK", "inkUpgradeLevel", "ink_value_to_use", true),
                Config(assets, go, "OFFLINE EARNINGS", "offlineEarningsUpgradeLevel", "upgrade_offlineEarningsValue", false),
            };
            return view;
        }

        // A button of the panel with its config (the offline one has no curve: level^1.5).
        static IncrementalPanelButton Config(Assets assets, GameObject view, string name, string level, string value, bool curved)
        {
            var c = ScriptableObject.CreateInstance<IncrementalPanelConfig>();
            c.NAME = assets.Get<GlobalString>("NAME " + name);
            c.NAME.value = name;
            if (curved) c.animCurved = assets.Get<GlobalAnimationCurved>("curve " + name);
            if (curved) c.animCurved.value = AnimationCurve.Linear(0, 0, 10, 1);
            Assets.Set(c, "level", assets.Get<GlobalPlayerPrefsInt>(level));
            c.VALUE_TO_USE = assets.Get<GlobalFloat>(value);
            var b = Prefab.Child<IncrementalPanelButton>(view.transform, name);
            b.Config = c;
            b.BG = b.gameObject.AddComponent<Image>();
            b.BGOutline = Prefab.Child<Image>(b.transform, "outline");
            b.Button = Prefab.Tap(b.gameObject, "Incremental" + name.Split(' ')[0][0] + name.Split(' ')[0].Substring(1).ToLower(), b.OnButtonClicked);
            return b;
        }

        static T Get<T>(this Component c, string field) => (T)Assets.Field(c.GetType(), field).GetValue(c);

        static T Panel<T>(Assets assets, GameObject canvas, string name) where T : UIPanelContainer
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(canvas.transform);
            var p = assets.Add<T>(go);
            Assets.Set(p, "canvasGroup", go.AddComponent<CanvasGroup>());
            Assets.Set(p, "canvas", go.AddComponent<Canvas>());
            return Assets.Set(p, "gameObject", go);
        }

        // An upgrade button: the object named as the game names it, its level and value assets, and
        // the child holding the Button to tap.
        static UpgradeButton Button<T>(Assets assets, UpgradeManager panel, string name, string level, string value, string tap) where T : UpgradeButton
        {
            var go = new GameObject(name + " Upgrade Button", typeof(RectTransform));
            go.SetActive(false);
            go.transform.SetParent(panel.transform);
            var b = go.AddComponent<T>();
            var title = assets.Get<GlobalString>("NAME " + name);
            title.value = name.Trim();
            var curve = assets.Get<GlobalAnimationCurved>("curve " + name);
            curve.value = AnimationCurve.Linear(0, 0, 10, 1);
            Assets.Set(b, "NAME", title);
            Assets.Set(b, "animCurved", curve);
            Assets.Set(b, "level", assets.Get<GlobalPlayerPrefsInt>(level));
            Assets.Set(b, "VALUE_TO_USE", assets.Get<GlobalFloat>(value));
            var child = Prefab.Tap(Prefab.Child<Image>(go.transform, "button").gameObject, tap, b.OnClicked);
            Assets.Set(b, "button", child.transform);
            Assets.Set(b, "imagesToGreyScaleIfSoon", new List<Image> { child.GetComponent<Image>() });
            Assets.Set(b, "canvasGroup", go.AddComponent<CanvasGroup>());
            Assets.Set(b, "textPrice", Prefab.Child<TextMeshProUGUI>(go.transform, "price"));
            Assets.Set(b, "textLevel", Prefab.Child<TextMeshProUGUI>(go.transform, "level"));
            Assets.Set(b, "rvText", Prefab.Child<RectTransform>(go.transform, "rvText").gameObject);
            Assets.Set(b, "AVAILABLE_SOON_GO", Prefab.Child<RectTransform>(go.transform, "soon").gameObject);
            var tuto = Prefab.Child<ButtonUpgradeTuto>(go.transform, "ButtonUpgradeTuto");
            tuto.animator = tuto.gameObject.AddComponent<Animator>();
            Assets.Set(b, "buttonUpgradeTuto", tuto);
            return assets.Wire(b);
        }
    }
}
