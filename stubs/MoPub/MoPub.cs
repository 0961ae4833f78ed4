// Stand-in for the MoPub SDK: no ad server. A requested rewarded video is loaded on the next frame
// (MoPubManager's loaded event); showing it raises shown, reward and closed on the next frame and
// uses it up. The banner sizes are the names the game maps.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MoPubManager
{
    public static event Action<string> OnRewardedVideoLoadedEvent, OnRewardedVideoExpiredEvent, OnRewardedVideoShownEvent,
        OnRewardedVideoClickedEvent, OnRewardedVideoClosedEvent, OnRewardedVideoLeavingApplicationEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent, OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;

    internal static void Loaded(string adUnit) => OnRewardedVideoLoadedEvent?.Invoke(adUnit);
    internal static void FailedToPlay(string adUnit) => OnRewardedVideoFailedToPlayEvent?.Invoke(adUnit, "no video loaded");
    internal static void Played(string adUnit)
    {
        OnRewardedVideoShownEvent?.Invoke(adUnit);
        OnRewardedVideoReceivedRewardEvent?.Invoke(adUnit, "reward", 1f);
        OnRewardedVideoClosedEvent?.Invoke(adUnit);
    }
}

public static class MoPubWrapper
{
    public static readonly List<string> rewardedVideoPlugins = new List<string>();
    public static void LoadRewardedVideoPluginsForAdUnits(string adUnit) => rewardedVideoPlugins.Add(adUnit);
}

public static class MoPub
{
    public enum MaxAdSize
    {
        Width300Height50, Width300Height250, Width320Height50, Width336Height280, Width468Height60, Width728Height90,
        Width970Height90, Width970Height250, ScreenWidthHeight50, ScreenWidthHeight90, ScreenWidthHeight250, ScreenWidthHeight280
    }

    internal static readonly HashSet<string> loaded = new HashSet<string>();

    static void NextFrame(Action action)
    {
        Action once = null;
        once = () => { Engine.updaters -= once; action(); };
        Engine.updaters += once;
    }

    public static void RequestRewardedVideo(string adUnit) => NextFrame(() => { loaded.Add(adUnit); MoPubManager.Loaded(adUnit); });
    public static bool HasRewardedVideo(string adUnit) => loaded.Contains(adUnit);

    public static void ShowRewardedVideo(string adUnit)
    {
        bool ready = loaded.Remove(adUnit);
        NextFrame(() => { if (ready) MoPubManager.Played(adUnit); else MoPubManager.FailedToPlay(adUnit); });
    }
}
