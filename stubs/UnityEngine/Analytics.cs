// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are printed.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static partial class Analytics
    {
        /// <summary>
        /// Only logs the event in this stub; Unity Analytics sends it to its service.
        /// </summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("[Analytics] " + customEventName + (eventData == null ? "" : " (" + eventData.Count + " values)"));
            return AnalyticsResult.Ok;
        }
        public static AnalyticsResult FlushEvents() => AnalyticsResult.Ok;
    }
}
