// The debug tools of the menu canvas: the creative test app's button (TestAppButton),
// which opens the Resources canvas "Canvas Creative Test App" (its buttons TestAppPrevLevel,
// TestAppNextLevel, TestAppApplyLevel, TestAppUnlockSkins, TestAppLockSkins, TestAppAdd1Hour,
// TestAppNoAds, TestAppAllABTests, TestAppHideUI, TestAppReset, TestAppExit); the hidden AB-test
// button (ABTestButton, no alpha) and its validate button (ABTestValidate); the aspect-ratio
// trigger (AspectRatioTrigger: a press selects it, and a selection held 5 s reloads scene 0; the
// start button's tap stops it).
// The AB-test reload instantiates Resources "CANVAS UI LOADING PAGE". The running AB tests that the
// cohort switch cycles and the test app turns on are three of the 130 group.
using System.Linq;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.TestApp;
using TalroDor.Internal.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.MenuScene;

namespace Host
{
    public static class TestAppScene
    {
        /// <summary>The Resources prefabs and the running AB tests (once, as the project holds them).</summary>
        public static void Register(Assets assets)
        {
            Assets.Set(assets.Get<AAABTests>("AAABTests"), "RunningABTests",
                new[] { "_ABT_130_FOV_BIGGER", "_ABT_130_CAM_FARTHER", "_ABT_130_SmileyOpponent" }.Select(assets.Get<GlobalBool>).ToArray());
            Resources.Register("CANVAS UI LOADING PAGE", Engine.Asset(() => LoadingScene.BuildLoadingPage(assets).transform.parent.gameObject));
            Resources.Register("Canvas Creative Test App", Engine.Asset(() => CreativeCanvas(assets).gameObject));
        }

        static CreativeTestCanvas CreativeCanvas(Assets assets)
        {
            var root = new GameObject("Canvas Creative Test App", typeof(RectTransform), typeof(Canvas));
            var panel = Prefab.Child<CanvasGroup>(root.transform, "Panel");
            var c = root.AddComponent<CreativeTestCanvas>();
            c.canvasGroup = panel;
            Prefab.Fill(assets, c);
            foreach (var s in new[] { c.drawingPlaneXScale, c.drawingPlaneYScale, c.drawingPlaneXPos, c.drawingPlaneYPos })
                s.transform.SetParent(panel.transform);
            var camera = Prefab.Child<CreativeTestCamera>(panel.transform, "CreativeTestCamera");
            camera.cameraZoomSlider = Prefab.Child<Slider>(camera.transform, "cameraZoomSlider");
            void B(string name, UnityAction click) => Prefab.Tap(Prefab.Child<RectTransform>(panel.transform, name), click);
            B("TestAppPrevLevel", c.OnClickedPreviousLevel);
            B("TestAppNextLevel", c.OnClickedNextLevel);
            B("TestAppApplyLevel", c.OnClickedApplyLevel);
            B("TestAppUnlockSkins", c.OnUnlockAllSkinsClicked);
            B("TestAppLockSkins", c.OnLockAllSkinsClicked);
            B("TestAppAdd1Hour", c.OnClickedAdd1Hour);
            B("TestAppNoAds", c.OnClickedButtonNoAds);
            B("TestAppAllABTests", c.ActiavteAllABTests);
            B("TestAppHideUI", c.OnClickedButtonHideUI);
            B("TestAppReset", c.Reset);
            B("TestAppExit", c.Exit);
            On<AAGameEventListener>(root, assets.Get<AAGameEvent>("onGameManagerStarted"), R(c.OnGameManagerStarted));
            return c;
        }

        /// <summary>The debug buttons in the menu canvas (inside the loading scene's builder).</summary>
        public static void Build(Assets assets)
        {
            var menu = Object.FindObjectOfType<TalroDor.Internal.MenuManager>().transform;
            string cohort = assets.Get<GlobalString>("COHORT").value;
            if (!string.IsNullOrEmpty(cohort)) System.Console.WriteLine($"[host] frame {Time.frameCount}: AB-test cohort {cohort}");
            var app = Prefab.Child<ButtonTestAppUADalmevan>(menu, "TestAppButton");
            Prefab.Tap(app, app.OnClickedButtonTestAppDalmevan);

            var ab = Prefab.Child<ButtonABTest>(menu, "ABTestButton");
            ab.canvasGroup = ab.gameObject.AddComponent<CanvasGroup>();
            ab.text = Prefab.Child<Text>(ab.transform, "text");
            var validate = ab.buttonValidateABTest = Prefab.Child<ButtonValidateABTest>(ab.transform, "ABTestValidate");
            validate.canvasGroup = validate.gameObject.AddComponent<CanvasGroup>();
            Assets.Set(validate, "text", Prefab.Child<Text>(validate.transform, "text"));
            assets.Wire(validate);
            assets.Wire(ab);
            Prefab.Tap(ab, ab.OnClicked);
            Prefab.Tap(validate, validate.OnClicked);
            On<AAGameEventListener>(ab.gameObject, assets.Get<AAGameEvent>("onGameManagerStarted"), R(ab.OnGameManagerStarted));
            On<AAGameEventListenerBool>(ab.gameObject, assets.Get<AAGameEventBool>("gameHasStartedEvent"), R<bool>(ab.OnGameStarted));

            var trigger = Prefab.Child<AspectRatioUtilityTrigger>(menu, "AspectRatioTrigger");
            Prefab.Tap(trigger, () => { });
            trigger.gameObject.AddComponent<Selected>().onSelect.AddListener(trigger.OnSelectStart);
            Object.FindObjectOfType<UIButtonStart>(true).GetComponent<Button>().onClick.AddListener(trigger.OnClickedStart);
        }

        /// <summary>The creative test's references in the main scene, as the scene holds them.</summary>
        public static void CreativeTest(GameManager gm)
        {
            var t = gm._creativeTest;
            Assets.Set(t, "canvasBackground", new[] { gm.canvasBackgroundHideOpponent });
            t.lindeDrawingExtrusion = gm.lineDrawingExtrusion;
            gm.lineDrawingExtrusion.trackingPoint = new GameObject("TrackingPoint").transform;
            gm.lineDrawingExtrusion.trackingPoint.SetParent(gm.lineDrawingExtrusion.transform);
            t.playerTrackingPoint = Prefab.Child<RectTransform>(t.transform, "PlayerTrackingPoint");
            t.playerWebCamSnapShot = Prefab.Child<RectTransform>(t.transform, "PlayerWebCamSnapShot");
            t.cam = Camera.main;
        }

        /// <summary>Host only, the event system's part: a press selects the object, which raises its
        /// Select trigger (an EventTrigger entry in the scene).</summary>
        public class Selected : MonoBehaviour, IPointerDownHandler
        {
            public UnityEvent onSelect = new UnityEvent();
            public void OnPointerDown(PointerEventData eventData) => onSelect.Invoke();
        }
    }
}
