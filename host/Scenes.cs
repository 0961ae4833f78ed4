// The scenes of the build, by the build indexes the game's code uses, made of the game's own
// components: 0 the boot scene, 1 the loading scene (QuadaNo's object and the persistent
// managers), 2 the world map, 3 the main game. Each holds only what is in the build so far.
using Dalmevan.Sauce.Internal;
using TalroDor.DrawClimber;
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Scenes
    {
        public static Assets assets;

        /// <summary>Makes the assets and lists the scenes in the build.</summary>
        public static Assets Register()
        {
            assets = new Assets();
            var sdk = ScriptableObject.CreateInstance<DalmevanSettings>();
            sdk.name = "DalmevanSettings";
            sdk.NoAdsBundleId = Application.identifier + ".noads";
            sdk.RewardedVideoAdUnit = "rewarded-video";
            Resources.Register("DalmevanSettings", sdk);

            SceneManager.Register(0, "Boot", Boot);
            SceneManager.Register(1, "Loading", Loading);
            SceneManager.Register(2, "Init", () => assets.Add<FacebookInit>(new GameObject("FacebookInit")));
            WorldMapScene.Register(assets);
            TestAppScene.Register(assets);
            MainScene.Register(assets);
            return assets;
        }

        static void Boot()
        {
            // SO registers the settings singletons; the level list and the colours are the
            // LevelManager and ColorManager assets, in both of the fields that name them.
            var so = assets.Add<SO>(new GameObject("SO"));
            Assets.Set(so, "_LevelManagerInterface", assets.Get<LevelManager>("LevelManager"));
            Assets.Set(so, "_IColorManager", assets.Get<ColorManager>("ColorManager"));
            Assets.Set(assets.Add<ABTestHandler>(new GameObject("ABTEST HANDLER")), "_useWorldMap", assets.Get<GlobalBool>("useWorldMap"));
            assets.Add<OldDeviceDetection>(new GameObject("OldDeviceDetection"));
        }

        static void Loading()
        {
            var quadaNo = new GameObject("QuadaNo");
            assets.Add<AAAnalytics>(quadaNo);
            assets.Add<RemoteConfig>(quadaNo);
            assets.Add<NotificationHelper>(quadaNo);
            assets.Add<GameAnalyticsInit>(quadaNo);

            var fade = new GameObject("FadeManager");
            var hidder = new GameObject("CanvasHidder");
            hidder.transform.SetParent(fade.transform);
            var cg = hidder.AddComponent<CanvasGroup>();
            var image = hidder.AddComponent<Image>();
            assets.Get<GlobalFloat>("durationIn").value = 0.25f;
            assets.Get<GlobalFloat>("durationOut").value = 0.25f;
            var fm = assets.Add<FadeManager>(fade);
            Assets.Set(fm, "canvasHidder", cg);
            Assets.Set(fm, "canvasImageHidder", image);

            var managers = new GameObject("UpdateManagers");
            Assets.Set(assets.Add<UpdateManager>(managers), "OnUpdate", assets.Get<UpdateBoolEvent>("OnUpdate"));
            Assets.Set(assets.Add<FixedUpdateManager>(managers), "OnFixedUpdate", assets.Get<FixedUpdateBoolEvent>("OnFixedUpdate"));
            Assets.Set(assets.Add<LateUpdateManager>(managers), "OnLateUpdateManager", assets.Get<LateUpdateBoolEvent>("OnLateUpdateManager"));

            assets.Add<NicknameManager>(new GameObject("NicknameManager"));
            assets.Add<NoAdsManager>(new GameObject("NoAdsManager"));

            // QuadaNo on its object, the loading page, and the menu canvas kept across the loads.
            LoadingScene.AddQuadaNo(assets, quadaNo);
            LoadingScene.BuildLoadingPage(assets);
            SettingsMenu.Build(assets, MenuScene.Build(assets).menuManager.transform);
            DailyRewardScene.Build(assets);
            HubScene.Build(assets);
            TestAppScene.Build(assets);
        }
    }
}
