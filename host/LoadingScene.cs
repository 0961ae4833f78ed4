// The loading scene's pieces that come with QuadaNo: QuadaNo's own components on the
// scene-1 object (the internet check, the ads component, QuadaNo itself, and the listeners that hand
// it the loading page's end and each level's end), and the loading page canvas ("CANVAS UI LOADING
// PAGE"), kept across the loads it watches.
using TalroDor.Internal;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class LoadingScene
    {
        /// <summary>Adds QuadaNo and its ads component to the object that already holds AAAnalytics,
        /// RemoteConfig and NotificationHelper (Scenes.Loading's "QuadaNo").</summary>
        public static QuadaNo AddQuadaNo(Assets assets, GameObject quadaNo)
        {
            assets.Get<QuadaNoSettings>("").INIT();
            quadaNo.AddComponent<InternetReachabilityVerifier>();
            var ads = assets.Add<TalroDor.Internal.AdsManager>(quadaNo);
            var q = assets.Add<QuadaNo>(quadaNo);
            ads.quadaNo = q;
            var done = new UnityEvent();
            done.AddListener(q.LoadingPageFillAmountImageDone);
            var listener = quadaNo.AddComponent<AAGameEventListener>();
            Assets.Set(listener, "soGameEvent", assets.Get<AAGameEvent>("onLoadingPageFillAmountImageDone"));
            Assets.Set(listener, "response", done);
            var completed = new UnityEvent<int, bool, int>();
            completed.AddListener(q.OnLevelCompleted);
            MenuScene.On<AAGameEventListener_OnLevelCompleted>(quadaNo, assets.Get<AAGameEventIntBoolInt>("levelCompletedEvent"), completed);
            return q;
        }

        /// <summary>The loading page canvas, which lives until the scene after QuadaNo's is shown.</summary>
        public static UILoadingPage BuildLoadingPage(Assets assets)
        {
            assets.Get<MenuManagerSettings>("").INIT();
            var canvas = new GameObject("CANVAS UI LOADING PAGE", typeof(RectTransform));
            canvas.AddComponent<DontDestroyMeOnLoad>();
            var go = new GameObject("UILoadingPage", typeof(RectTransform));
            go.transform.SetParent(canvas.transform);
            var page = go.AddComponent<UILoadingPage>();
            page.CanvasGroup = go.AddComponent<CanvasGroup>();
            page.background = go.AddComponent<Image>();
            var fill = new GameObject("fill", typeof(RectTransform));
            fill.transform.SetParent(go.transform);
            page.fillImage = fill.AddComponent<Image>();
            page.LOGO = new GameObject("LOGO", typeof(RectTransform));
            page.LOGO.transform.SetParent(go.transform);
            return assets.Wire(page);
        }
    }
}
