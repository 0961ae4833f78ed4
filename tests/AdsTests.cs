// QuadaNo.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    using Host;
    using TalroDor.Internal;
    using TalroDor.Internal.Settings;
    using TalroDor.Internal.SOEvent;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Each test registers its scenes and loads scene 0. It then steps the engine frame by frame
    /// and checks what the QuadaNo object set up.
    /// </summary>
    public class QuadaNoTests : EngineTest
    {
        readonly Assets assets = new Assets();

        /// <summary>
        /// Clears the static QuadaNo instance so that a test does not see the one an earlier test
        /// built. It also sets the current level to 6 before INIT, and the loading-page test
        /// expects that 6 to reach the menu event.
        /// </summary>
        public QuadaNoTests()
        {
            QuadaNo.instance = null;
            assets.Get<CurrentLevel>("").currentLevel = 6;
            assets.Get<CurrentLevel>("").INIT();
        }

        /// <summary>
        /// Also used by other tests: three components are added by hand, then
        /// LoadingScene.AddQuadaNo gets the same assets and object.
        /// </summary>
        internal static GameObject QuadaNoObject(Assets assets)
        {
            var go = new GameObject("QuadaNo");
            assets.Add<AAAnalytics>(go);
            assets.Add<RemoteConfig>(go);
            assets.Add<NotificationHelper>(go);
            LoadingScene.AddQuadaNo(assets, go);
            return go;
        }

        [Fact]
        public void QuadaNoStartsTheBannerAnalyticsAndScreenSizeThenAdsReachTheirCallbacks()
        {
            SceneManager.Register(0, "Loading", () => QuadaNoObject(assets));
            SceneManager.Register(1, "Next", () => { });
            SceneManager.LoadScene(0);
            // Three frames cover the start-up and the hand-over from scene 0 to scene 1, which the
            // last assertion checks.
            Engine.Run(3);
            Assert.Empty(Engine.exceptions);
            Assert.True(QuadaNo.adsManager.adManagerIsInit);
            Assert.True(PlayerPrefs.HasKey("UNIQUE_ID"));
            // The stored ratio must match the screen's width over height to four decimal places.
            Assert.Equal(Screen.width / (float)Screen.height, assets.Get<GlobalFloat>("screenRatioWidthHeight").value, 4);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

            bool? rv = null;
            bool closed = false;
            QuadaNo.ShowRewardedVideo(ok => rv = ok, "double_mfzs");
            QuadaNo.ShowInterstitial(() => closed = true, tag: "level_end");
            // Right after the calls neither callback has run, yet the interstitial count is
            // already 1. The null rv tells an unanswered reward from a refused one.
            Assert.Equal((null, false, 1), (rv, closed, assets.Get<GlobalInt>("FS_INTERSTITIAL_COUNT").value));
            // One frame later both callbacks have fired, and the reward reports success.
            Engine.Step();
            Assert.Equal((true, true), (rv, closed));
        }

        [Fact]
        public void LoadingPageFillsThenHandsOverToTheNextScene()
        {
            assets.Get<GlobalBool>("useLoadingPage").value = true;
            int level = 0;
            var init = new UnityEngine.Events.UnityEvent<int, int>();
            init.AddListener((l, s) => level = l);
            // The Boot scene builds the loading page and a listener on initMenuManager.
            // DontDestroyMeOnLoad keeps the listener through the later loads so that it can record
            // the level.
            SceneManager.Register(0, "Boot", () =>
            {
                LoadingScene.BuildLoadingPage(assets);
                new GameObject("listener").AddComponent<AAGameEventListenerIntInt>()
                    .Set("soGameEvent", assets.Get<AAGameEventIntInt>("initMenuManager")).Set("response", init)
                    .gameObject.AddComponent<DontDestroyMeOnLoad>();
            });
            SceneManager.Register(1, "Loading", () => QuadaNoObject(assets));
            SceneManager.Register(2, "Main", () => { });
            SceneManager.LoadScene(0);
            Engine.Run(2);
            SceneManager.LoadScene(1);
            Engine.Run(3);
            // Three frames into the loading scene it is still active, and the menu event has not
            // fired yet.
            Assert.Equal((1, 0), (SceneManager.GetActiveScene().buildIndex, level));

            // The page fills over time, so the engine runs until scene 2 is active, with 1000 as
            // the limit. One more step lets the event arrive with the level set in the
            // constructor, and the page's canvas must be gone by then.
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2, 1000));
            Engine.Step();
            Assert.Empty(Engine.exceptions);
            Assert.Equal(6, level);
            Assert.Null(GameObject.Find("CANVAS UI LOADING PAGE"));
        }
    }
}
