// Stand-in for the publisher's SDK entry point (global DalmevanSauce): plain, no ads server, no
// store. Rewarded videos and interstitials are always available and report through the callback
// given, one frame later (when the ad would close). Analytics events are printed. The store
// answers unpaid: a purchase fails, so IsPremium stays false.
using System;
using System.Collections.Generic;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.IAP;
using UnityEngine;
using UnityEngine.Purchasing;

public static partial class DalmevanSauce
{
    static readonly List<Action> closing = new List<Action>();
    static IPurchaseDelegate purchaseDelegate;
    static string cohort = "";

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

    public static void ShowBanner() => DalmevanLog.Log("Ads", "banner shown");
    public static void ShowCrossPromo() => DalmevanLog.Log("Ads", "cross promo shown");
    public static void HideCrossPromo() => DalmevanLog.Log("Ads", "cross promo hidden");

    public static bool IsRewardedVideoAvailable(string placement = "") => true;
    public static void ShowRewardedVideo(Action<bool> onComplete, string placement = "")
    {
        DalmevanLog.Log("Ads", "rewarded video " + placement);
        OnAdClosed(() => onComplete?.Invoke(true));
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
