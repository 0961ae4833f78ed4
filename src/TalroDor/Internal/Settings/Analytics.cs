/*
 * Inside TalroDor.Internal the bare name Analytics is the namespace TalroDor.Internal.Analytics
 * (which SO.cs imports), not Unity's Analytics class: AAAnalytics reaches Unity's through this.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace TalroDor.Internal.Settings
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            return UnityEngine.Analytics.Analytics.CustomEvent(customEventName, eventData);
        }

        public static AnalyticsResult FlushEvents()
        {
            return UnityEngine.Analytics.Analytics.FlushEvents();
        }
    }
}
