// Stand-in for the GameAnalytics SDK: its settings (custom dimensions) and progression events,
// which are printed.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public partial class GameAnalyticsSettings
    {
        public List<string> CustomDimensions01 = new List<string>();
    }

    public static partial class GameAnalytics
    {
        public static GameAnalyticsSettings SettingsGA { get; } = new GameAnalyticsSettings();

        /// <summary>
        /// Only prints to the Unity log, where the real GameAnalytics SDK records and sends the
        /// progression event.
        /// </summary>
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2) =>
            Debug.Log("[GameAnalytics] progression " + status + " " + p1 + ":" + p2);
        public static void NewProgressionEvent(GAProgressionStatus status, string p1, string p2, int score) =>
            Debug.Log("[GameAnalytics] progression " + status + " " + p1 + ":" + p2 + " score " + score);
    }
}
