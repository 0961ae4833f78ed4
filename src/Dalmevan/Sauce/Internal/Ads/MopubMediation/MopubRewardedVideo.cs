/*
 * Adapts MoPub's rewarded video calls and events to the RewardedVideoAd base class for a single ad
 * unit. The constructor loads plugins for that unit, subscribes to MoPub's static manager events,
 * and then calls AutoFetch. Fetch issues a request only when nothing is in flight or ready, and
 * IsLoaded asks MoPub directly. MoPubManager events are static and shared by every ad unit, so
 * each handler ignores events for other units. It then either forwards to a base callback or only
 * logs.
 */
using Dalmevan.Sauce.Internal.Analytics;

namespace Dalmevan.Sauce.Internal.Ads.MopubMediation
{
    public class MopubRewardedVideo : RewardedVideoAd
    {
        /// <summary>
        /// Handlers are subscribed before AutoFetch runs, so a request it starts already has its
        /// loaded and failed handlers attached.
        /// </summary>
        public MopubRewardedVideo(string adUnit, bool autofetch) : base("Mopub", adUnit, autofetch)
        {
            MoPubWrapper.LoadRewardedVideoPluginsForAdUnits(adUnit);
            RegisterEvents();
            AutoFetch();
        }

        protected override void Fetch()
        {
            // Returns early while a request is pending or a video is ready, so repeated calls make
            // at most one MoPub request.
            if (IsFetching || IsLoaded()) return;
            base.Fetch();
            MoPub.RequestRewardedVideo(_adUnit);
        }

        public override void Show()
        {
            base.Show();
            MoPub.ShowRewardedVideo(_adUnit);
        }

        public override bool IsLoaded()
        {
            return MoPub.HasRewardedVideo(_adUnit);
        }

        protected override void RegisterEvents()
        {
            base.RegisterEvents();
            MoPubManager.OnRewardedVideoLoadedEvent += OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent += OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent += OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent += OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent += OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent += OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnMoPubReceivedRewardEvent;
        }
        /// <summary>
        /// Removes exactly the same method groups that RegisterEvents added, so each -= detaches
        /// this instance's handler and no other.
        /// </summary>
        protected override void UnregisterEvents()
        {
            base.UnregisterEvents();
            MoPubManager.OnRewardedVideoLoadedEvent -= OnMoPubLoadedEvent;
            MoPubManager.OnRewardedVideoFailedEvent -= OnMoPubFailedEvent;
            MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnMoPubFailedToPlayEvent;
            MoPubManager.OnRewardedVideoExpiredEvent -= OnMoPubExpiredEvent;
            MoPubManager.OnRewardedVideoShownEvent -= OnMoPubShownEvent;
            MoPubManager.OnRewardedVideoClickedEvent -= OnMoPubClickedEvent;
            MoPubManager.OnRewardedVideoClosedEvent -= OnMoPubClosedEvent;
            MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnMoPubLeavingApplicationEvent;
            MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnMoPubReceivedRewardEvent;
        }

        private void OnMoPubLoadedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdLoadedCallback();
        }

        private void OnMoPubFailedEvent(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedCallback(errorMsg);
        }

        private void OnMoPubFailedToPlayEvent(string adUnit, string errorMsg)
        {
            if (adUnit != _adUnit) return;
            OnAdFailedToPlayCallback(errorMsg);
        }

        private void OnMoPubExpiredEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdExpiredCallback();
        }

        /// <summary>
        /// The reward name and amount are discarded; the base callback receives no values.
        /// </summary>
        private void OnMoPubReceivedRewardEvent(string adunit, string reward, float amount)
        {
            if (adunit != _adUnit) return;
            OnAdReceivedRewardCallback();
        }

        private void OnMoPubClosedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            OnAdClosedCallback();
        }

        /// <summary>
        /// Shown, clicked and leaving-application events are only logged and reach no base
        /// callback.
        /// </summary>
        private void OnMoPubShownEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubShownEvent");
        }

        private void OnMoPubClickedEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubClickedEvent");
        }

        private void OnMoPubLeavingApplicationEvent(string adUnit)
        {
            if (adUnit != _adUnit) return;
            DebugLog("OnMoPubLeavingApplicationEvent");
        }
    }
}
