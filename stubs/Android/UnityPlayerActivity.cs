// Stand-in for the game's Android activity (UnityPlayer.currentActivity) and the phone's version
// (Build.VERSION.SDK_INT, a current Android unless a test sets an old one). Its "showAds" plays a
// video ad that is always watched to the end and, one frame later (when the ad closes), answers as
// the Java side does, by UnitySendMessage to the "AdsManager" GameObject: "onVideoAdsResult" with
// "1" for a completed video; then the next video loads (the SDK's). Its other methods answer the type's default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer", CurrentActivity = "UnityPlayerActivity";
        static readonly List<Action> answers = new List<Action>();

        /// <summary>The phone's Android version (Build.VERSION.SDK_INT): a current one; a test may set an old one.</summary>
        public static int sdkInt = 29;

        T StaticField<T>(string fieldName) =>
            className == UnityPlayer && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)
                ? (T)(object)new AndroidJavaObject(CurrentActivity)
                : className == "android.os.Build$VERSION" && fieldName == "SDK_INT" && typeof(T) == typeof(int) ? (T)(object)sdkInt : default;

        T ActivityCall<T>(string methodName, object[] args)
        {
            if (className == CurrentActivity && methodName == "showAds")
            {
                answers.Add(() => { UnitySendMessage("AdsManager", "onVideoAdsResult", "1"); DalmevanSauce.LoadRewardedVideo(); });
                Engine.updaters -= Answer;
                Engine.updaters += Answer;
            }
            return default;
        }

        static void Answer()
        {
            var now = answers.ToArray();
            answers.Clear();
            foreach (var a in now) a();
        }

        static void UnitySendMessage(string objectName, string methodName, string message)
        {
            var go = GameObject.Find(objectName);
            if (go != null) Engine.SendMessage(go, methodName, message);
        }
    }
}
