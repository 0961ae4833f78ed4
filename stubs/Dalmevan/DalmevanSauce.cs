// Stand-in for the publisher's SDK entry point (global DalmevanSauce): plain, no ads server, no
// store. Rewarded videos and interstitials are always available and report through the callback
// given, one frame later (when the ad would close). The rewarded video is the game's MoPub adapter
// (MopubRewardedVideo) for the settings' ad unit, fetching by itself, made at the ads' start (the
// banner) as the SDK does: it loads at once and again after each video. Analytics events are
// printed. The store answers unpaid: a purchase fails, so IsPremium stays false.
using System;
using System.Collections.Generic;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Ads;
using Dalmevan.Sauce.Internal.IAP;
using UnityEngine;
using UnityEngine.Purchasing;

public static partial class DalmevanSauce
{
    static readonly List<Action> closing = new List<Action>();
    static IPurchaseDelegate purchaseDelegate;
    static string cohort = "";
    static Type adapter;
    static RewardedVideoAd rewardedVideo;

    static RewardedVideoAd RewardedVideo
    {
        get
        {
            if (rewardedVideo != null) return rewardedVideo;
            adapter ??= Engine.FindType("Dalmevan.Sauce.Internal.Ads.MopubMediation.MopubRewardedVideo");
            return rewardedVideo = (RewardedVideoAd)Activator.CreateInstance(adapter, Resources.Load<DalmevanSettings>("DalmevanSettings")?.RewardedVideoAdUnit, true);
        }
    }

    /// <summary>A fresh start (Engine.Reset): no video made or loaded, no listener of the loads.</summary>
    internal static void Reset()
    {
        rewardedVideo?.Unregister();
        rewardedVideo = null;
        MoPub.loaded.Clear();
        DalmevanAds.Clear();
    }

    /// <summary>A video watched through another path (the Android bridge): the next one loads.</summary>
    internal static void LoadRewardedVideo() => MoPub.RequestRewardedVideo(RewardedVideo.adUnit);

    static void OnAdClosed(Action callback)
    {
        closing.Add(callback);
        Engine.updaters -= CloseAds;
        Engine.updaters += CloseAds;
    }

    static void CloseAds()
    {
        var now = closing.ToArray();
        closing.Clear();
        foreach (var a in now) a?.Invoke();
    }

    public static bool IsPremium() => DalmevanPremium.IsPremium();
    public static void EnablePremium() => DalmevanPremium.EnablePremium();

    public static string GetPlayerCohort() => cohort;
    public static void SetPlayerCohort(string value) => cohort = value ?? "";

    public static void ShowBanner()
    {
        _ = RewardedVideo; // the ads' start: the rewarded video is made and loads
        DalmevanLog.Log("Ads", "banner shown");
    }
    public static void ShowCrossPromo() => DalmevanLog.Log("Ads", "cross promo shown");
    public static void HideCrossPromo() => DalmevanLog.Log("Ads", "cross promo hidden");

    public static bool IsRewardedVideoAvailable(string placement = "") => true;
    public static void ShowRewardedVideo(Action<bool> onComplete, string placement = "")
    {
        DalmevanLog.Log("Ads", "rewarded video " + placement);
        RewardedVideo.closed = onComplete;
        if (RewardedVideo.IsLoaded()) RewardedVideo.Show(); else Engine.updaters += ShowLoaded;
    }

    // A video asked before the first one has loaded shows once it has.
    static void ShowLoaded()
    {
        if (!RewardedVideo.IsLoaded()) return;
        Engine.updaters -= ShowLoaded;
        RewardedVideo.Show();
    }

    public static bool IsInterstitialAvailable() => true;
    public static void ShowInterstitial(Action onComplete = null, bool ignoreConditions = false, string tag = null)
    {
        DalmevanLog.Log("Ads", "interstitial " + tag);
        OnAdClosed(onComplete);
    }

    public static void OnGameStarted() => TrackCustomEvent("game_started");
    public static void OnGameFinished(bool levelComplete, float score) =>
        TrackCustomEvent("game_finished", new Dictionary<string, object> { { "levelComplete", levelComplete }, { "score", score } });
    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties = null)
    {
        string props = "";
        if (eventProperties != null)
            foreach (var p in eventProperties) props += " " + p.Key + "=" + p.Value;
        DalmevanLog.Log("Analytics", eventName + props);
    }

    public static bool gdprApplies; // the user's region under GDPR: no by default
    public static void RequestGdprApplicability(Action<bool> callback) => callback?.Invoke(gdprApplies);

    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        DalmevanSauce.purchaseDelegate = purchaseDelegate;
        purchaseDelegate.OnInitializeSuccess();
    }

    public static void Purchase(string productId)
    {
        DalmevanLog.Log("IAP", "purchase " + productId + ": not paid");
        purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PaymentDeclined);
    }

    public static void RestorePurchases() => DalmevanLog.Log("IAP", "restore: nothing bought");
}
