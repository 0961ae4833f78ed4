// Stand-in for the publisher SDK's internal types: its log, the premium (no-ads) state, the
// settings asset and the purchase delegate.
using UnityEngine;
using UnityEngine.Purchasing;

namespace Dalmevan.Sauce.Internal
{
    public static partial class DalmevanLog
    {
        static string Format(string tag, string message) => "[Dalmevan] " + tag + ": " + message;
        public static void Log(string tag, string message) => Debug.Log(Format(tag, message));
        public static void LogW(string tag, string message) => Debug.LogWarning(Format(tag, message));
    }

    public static partial class DalmevanPremium
    {
        // Unpaid: no purchase or switch turns premium on here (a test alone may set this field).
        static bool premium;
        public static bool IsPremium() => premium;
        public static void EnablePremium() => DalmevanLog.Log("Premium", "premium asked: the stand-in store answers unpaid");
    }

    public partial class DalmevanSettings : ScriptableObject
    {
        public string NoAdsBundleId;
        public string RewardedVideoAdUnit;
    }
}

namespace Dalmevan.Sauce.Internal.IAP
{
    public partial interface IPurchaseDelegate
    {
        void OnInitializeSuccess();
        void OnInitializeFailure(InitializationFailureReason reason);
        void OnPurchaseComplete(string productId);
        void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
    }
}
