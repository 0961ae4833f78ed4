// Stand-in for the MoPub SDK's MoPubManager: the rewarded-video-loaded event a button listens to.
// No MoPub network is here (videos go through MyAdsManager), so nothing raises it.
using System;

public static class MoPubManager
{
    public static event Action<string> OnRewardedVideoLoadedEvent;
}
