// Stand-in for the SDK's ads module (Dalmevan.Sauce.Internal.Ads.DalmevanAds): the event that
// announces a rewarded video finished loading, raised by the SDK's rewarded video (RewardedVideoAd) on each load.
using System;

namespace Dalmevan.Sauce.Internal.Ads
{
    public static partial class DalmevanAds
    {
        public static event Action<bool> OnRewardedVideoLoadComplete;
        internal static void RaiseRewardedVideoLoadComplete(bool ok) => OnRewardedVideoLoadComplete?.Invoke(ok);
        internal static void Clear() => OnRewardedVideoLoadComplete = null;
    }
}
