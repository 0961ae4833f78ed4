// Stand-in for the game's Android activity (UnityPlayer.currentActivity). Its "showAds" plays a
// video ad that is always watched to the end and, one frame later (when the ad closes), answers as
// the Java side does, by UnitySendMessage to the "AdsManager" GameObject: "onVideoAdsResult" with
// "1" for a completed video. Its other methods answer the type's default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        const string UnityPlayer = "com.unity3d.player.UnityPlayer", CurrentActivity = "UnityPlayerActivity";
        static readonly List<Action> answers = new List<Action>();

        T StaticField<T>(string fieldName) =>
            className == UnityPlayer && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)
                ? (T)(object)new AndroidJavaObject(CurrentActivity) : default;

        T ActivityCall<T>(string methodName, object[] args)
        {
            if (className == CurrentActivity && methodName == "showAds")
            {
                answers.Add(() => UnitySendMessage("AdsManager", "onVideoAdsResult", "1"));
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
