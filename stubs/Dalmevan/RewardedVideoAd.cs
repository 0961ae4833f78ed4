// Stand-in for the publisher SDK's rewarded-video base class, which a network adapter derives:
// it keeps whether a request is in flight and whether the last video earned its reward, fetches
// again after a close, an expiry or a failed play when it fetches by itself, and logs each step.
// A load raises DalmevanAds' video-loaded event; a close answers the SDK's caller (closed).
namespace Dalmevan.Sauce.Internal.Ads
{
    public abstract class RewardedVideoAd
    {
        protected readonly string _network, _adUnit;
        readonly bool _autofetch;
        protected bool IsFetching;
        public bool Rewarded { get; private set; }
        internal System.Action<bool> closed;
        internal string adUnit => _adUnit;
        internal void Unregister() => UnregisterEvents();

        protected RewardedVideoAd(string network, string adUnit, bool autofetch)
        {
            _network = network; _adUnit = adUnit; _autofetch = autofetch;
        }

        protected void AutoFetch() { if (_autofetch) Fetch(); }
        protected virtual void Fetch() { IsFetching = true; DebugLog("fetch"); }
        public virtual void Show() { Rewarded = false; DebugLog("show"); }
        public abstract bool IsLoaded();
        protected virtual void RegisterEvents() { }
        protected virtual void UnregisterEvents() { }

        protected void OnAdLoadedCallback() { IsFetching = false; DebugLog("loaded"); DalmevanAds.RaiseRewardedVideoLoadComplete(true); }
        protected void OnAdFailedCallback(string error) { IsFetching = false; DebugLog("failed: " + error); }
        protected void OnAdFailedToPlayCallback(string error) { DebugLog("failed to play: " + error); AutoFetch(); }
        protected void OnAdExpiredCallback() { DebugLog("expired"); AutoFetch(); }
        protected void OnAdReceivedRewardCallback() { Rewarded = true; DebugLog("reward"); }
        protected void OnAdClosedCallback() { DebugLog("closed, rewarded: " + Rewarded); var c = closed; closed = null; AutoFetch(); c?.Invoke(Rewarded); }
        protected void DebugLog(string message) => DalmevanLog.Log(_network, _adUnit + " " + message);
    }
}
