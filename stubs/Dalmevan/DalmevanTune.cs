// Stand-in for the publisher's SDK: DalmevanTune analytics (events are logged and kept in
// AnalyticsManager.trackedEvents) and remote config (answers with the defaults: Init reports
// success to the subscribers at once; no item is served).
using System.Collections.Generic;
using UnityEngine;

namespace Dalmevan.Sauce.Internal.DalmevanTune.Analytics
{
    public interface IConfig
    {
        string[] EnabledEvents();
        int GetMaxNumberOfEventsPerFile();
        int GetSenderWaitIntervalSeconds();
        int SessionCount();
        int SessionIdRenewalIntervalInSeconds();
    }

    public partial class AnalyticsManager
    {
        static AnalyticsManager instance;
        public static AnalyticsManager Instance => instance ??= new AnalyticsManager();

        public readonly List<(string name, Dictionary<string, object> data, string type)> trackedEvents =
            new List<(string, Dictionary<string, object>, string)>();

        public void TrackEvent(string eventName, Dictionary<string, object> data, string eventType)
        {
            trackedEvents.Add((eventName, new Dictionary<string, object>(data), eventType));
            Debug.Log($"[Analytics] {eventType} {eventName} ({data.Count} params)");
        }
    }
}

namespace Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig
{
    public partial class RemoteConfigManager
    {
        public delegate void OnInitFinishedHandler(string error);

        static RemoteConfigManager instance;
        public static RemoteConfigManager Instance => instance ??= new RemoteConfigManager();

        event OnInitFinishedHandler initFinished;

        public void Subscribe(OnInitFinishedHandler handler) => initFinished += handler;

        public void Init(string version) => initFinished?.Invoke(null);
    }
}
