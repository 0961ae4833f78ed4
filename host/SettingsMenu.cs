// The settings (gear) menu and the platform services of the menu canvas: the gear
// (UI.GridTopLeftSetCanvasOrder) over its grid of entries - sound, vibration, privacy (GDPRHandler
// shows it when GDPR applies), no ads and restore (NoAdsButtonContainerHandler), leaderboard,
// Instagram -; the cross-promo tile (PushItem, with the channel SDK's XyxManager); the home screen's
// no-ads offer, made with the main scene (MainView); the SoundManager with its button sound, which the sound button's tap plays
// (SoundManager.PlayButtonFX, static, so added at run time). The SO events reach NoAdsManager and
// the handlers through listeners on the gear (always active), as the scene's listener objects do.
using System.Collections.Generic;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Sound;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;
using Wb.Extend;
using static Host.MenuScene;
using GridTopLeft = TalroDor.Internal.UI.GridTopLeftSetCanvasOrder;

namespace Host
{
    public static class SettingsMenu
    {
        /// <summary>The start's options for the stand-ins: --gdpr yes (the user's region is under
        /// GDPR), --promo FILE (the cross-promo SDK's local ad list).</summary>
        public static bool Option(string name, string value)
        {
            if (name == "--gdpr") DalmevanSauce.gdprApplies = value == "yes";
            else if (name == "--promo") XyxManager.adListFile = value;
            else return false;
            return true;
        }


        static T Entry<T>(Assets assets, Transform grid, string name, List<CanvasGroup> groups, List<Canvas> canvases) where T : GridTopLeftElement
        {
            var e = assets.Add<T>(new GameObject(name, typeof(RectTransform)));
            e.transform.SetParent(grid);
            groups.Add(e.canvasGroup = e.gameObject.AddComponent<CanvasGroup>());
            canvases.Add(e.canvas = e.gameObject.AddComponent<Canvas>());
            foreach (var f in new[] { "buttonIsOn", "buttonIsOff", "phone", "vibrateLeft", "vibrateRight" })
                if (typeof(T).GetField(f) != null) Assets.Set(e, f, Prefab.Child<RectTransform>(e.transform, f).gameObject);
            return e;
        }

        /// <summary>The main view's no-ads offer, made with the main scene: its Start decides on each load.</summary>
        public static void MainView(Assets assets)
        {
            var canvas = new GameObject("CANVAS NO ADS MAIN VIEW", typeof(RectTransform), typeof(Canvas));
            var mainView = Prefab.Child<RectTransform>(canvas.transform, "ButtonNoAdsMainView").gameObject.AddComponent<NoAdsButtonMainView>();
            Assets.Set(mainView, "FS_INTERSTITIAL_SHOWN_COUNT", assets.Get<GlobalInt>("FS_INTERSTITIAL_COUNT"));
            Prefab.Tap(mainView, mainView.PurchaseNoAds);
            On<AAGameEventListenerBool>(canvas, assets.Get<AAGameEventBool>("gameHasStartedEvent"), R<bool>(mainView.OnGameStarted));
        }

        /// <summary>Builds the gear menu and the cross-promo tile in the menu canvas.</summary>
        public static void Build(Assets assets, Transform canvas)
        {
            var quadaNoSettings = assets.Get<QuadaNoSettings>("");
            quadaNoSettings.ios_leadrboard_id = "levels";
            var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
            foreach (var clip in new[] { "jump", "step", "wall", "finish", "diamond", "button" })
                Assets.Set(sound, clip + "Clip", AudioClip.Create(clip, 4410, 1, 44100, false));
            new GameObject("XyxManager").AddComponent<XyxManager>();

            var gear = assets.Add<GridTopLeft>(new GameObject("GridTopLeft", typeof(RectTransform)));
            gear.transform.SetParent(canvas);
            gear.settings = quadaNoSettings;
            gear.imageEngrenage = Prefab.Child<Image>(gear.transform, "ButtonSettings");
            Prefab.Tap(gear.imageEngrenage, gear.OnClicked);
            gear.grid = Prefab.Child<GridLayoutGroup>(gear.transform, "Grid");
            var grid = gear.grid.transform;
            var groups = new List<CanvasGroup>();
            var canvases = new List<Canvas>();

            var sounds = Entry<ButtonSounds>(assets, grid, "ButtonSounds", groups, canvases);
            Prefab.Tap(sounds, sounds.OnClicked).onClick.AddListener(SoundManager.PlayButtonFX);
            var vibrate = Entry<ButtonVibrate>(assets, grid, "ButtonVibrate", groups, canvases);
            vibrate.parent = vibrate.gameObject;
            Prefab.Tap(vibrate, vibrate.OnClicked);
            var gdpr = Entry<ButtonGDPR>(assets, grid, "ButtonGDPR", groups, canvases);
            Prefab.Tap(gdpr, gdpr.OnClicked);
            var noAds = Entry<ButtonNoAds>(assets, grid, "ButtonNoAds", groups, canvases);
            Assets.Set(noAds, "button", Prefab.Tap(noAds, noAds.OnClickedNoAdsButton));
            var restore = Entry<ButtonNoAds>(assets, grid, "ButtonRestoreNoAds", groups, canvases);
            Assets.Set(restore, "onClickedNoAdsButton", assets.Get<AAGameEvent>("onClickedRestoreButton"));
            Assets.Set(restore, "button", Prefab.Tap(restore, restore.OnClickedRestoreNoAdsButton));
            var board = Entry<ButtonLeaderboard>(assets, grid, "ButtonLeaderboard", groups, canvases);
            Prefab.Tap(board, board.OnClicked);
            var instagram = Entry<ButtonInstagram>(assets, grid, "ButtonInstagram", groups, canvases);
            Prefab.Tap(instagram, instagram.OnClicked);
            gear.noAds = noAds.gameObject;
            gear.restoreNoAds = restore.gameObject;
            Assets.Set(gear, "canvaGroups", groups);
            Assets.Set(gear, "canvases", canvases.ToArray());

            var gdprHandler = grid.gameObject.AddComponent<GDPRHandler>();
            gdprHandler.buttonGDPR = gdpr.gameObject;
            var container = assets.Add<NoAdsButtonContainerHandler>(grid.gameObject);
            Assets.Set(container, "buttonNoAds", noAds);
            Assets.Set(container, "buttonRestoreNoAds", restore);

            var tile = new GameObject("ButtonCrossPromo", typeof(RectTransform));
            tile.transform.SetParent(canvas);
            tile.AddComponent<RawImage>();
            tile.AddComponent<VideoPlayer>();
            var push = tile.AddComponent<PushItem>();
            push.bindObj = tile;
            Prefab.Tap(push, push.OnClick);

            var noAdsManager = Object.FindObjectOfType<NoAdsManager>();
            noAdsManager.gameObject.AddComponent<DontDestroyMeOnLoad>(); // kept across loads, as the menus it serves
            var go = gear.gameObject;
            On<AAGameEventListener>(go, assets.Get<AAGameEvent>("onGameManagerStarted"),
                R(gear.OnGameManagerStarted, container.OnGameManagerStarted, gdprHandler.OnGameManagerHasStarted));
            On<AAGameEventListenerBool>(go, assets.Get<AAGameEventBool>("gameHasStartedEvent"), R<bool>(gear.OnGameHasStarted));
            On<AAGameEventListenerBool>(go, assets.Get<AAGameEventBool>("noAdsPurchasedCallBackSuccess"), R<bool>(container.OnNoAdsSuccessCallBack));
            On<AAGameEventListenerBool>(go, assets.Get<AAGameEventBool>("noAdsIsInitEventBool"), R<bool>(container.NoAdsIsInitEvent));
            On<AAGameEventListener>(go, assets.Get<AAGameEvent>("onClickedNoAdsButton"), R(noAdsManager.OnClickedNoAdsButton));
            On<AAGameEventListener>(go, assets.Get<AAGameEvent>("onClickedRestoreButton"), R(noAdsManager.OnClickedRestoreButton));
        }
    }
}
