/*
 * An observer for meta module visibility: on each showStateChanged it sends an open or close
 * event, depending on VisibilityState. An open creates a new open id and stores it in BinaryPrefs,
 * so later close and RV events carry the same id, and it raises a per-module open counter.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.DalmevanTuneHelper {
    public class MetaScopeAnalyticsObserver : AnalyticsObserver {
        public override Type TypeWatched => typeof(IMetaScopeAnalytics);
        public override string EventType => "meta";

        public override void Bind(IAnalyticsObservable observable) {
            if (!(observable is IMetaScopeAnalytics metaView)) return;

            metaView.showStateChanged += OnShowStateChange;
        }

        public override void Unbind(IAnalyticsObservable observable) {
            if (!(observable is IMetaScopeAnalytics metaView)) return;

            metaView.showStateChanged -= OnShowStateChange;
        }

        void OnShowStateChange(IMetaScopeAnalytics metaView) {
            // Read after the change; MetaScopeView raises the event after the base Show or Hide,
            // so the state is already the new one.
            if (metaView.VisibilityState) {
                OnMetaOpen(metaView);
            } else {
                OnMetaClose(metaView);
            }
        }

        void OnMetaOpen(IMetaScopeAnalytics metaView) {
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, metaView.ModuleName);

            // The hash of a new GUID gives a 32-bit id, which is not guaranteed to be unique.
            int openId = Guid.NewGuid().GetHashCode();
            BinaryPrefs.SetInt(MetaAnalyticsHelper.ModuleOpenId, openId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, openId);

            // One counter per module, e.g. prefixed "DailyReward_" for CyclePopup.
            string openCountKey = $"{metaView.ModuleName}_{MetaAnalyticsHelper.ModuleOpenCount}";

            int openCount = BinaryPrefs.GetInt(openCountKey);
            // Pre-increment, so the stored and reported count includes this opening.
            BinaryPrefs.SetInt(openCountKey, ++openCount);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenCount, openCount);

            eventCustomData.Add(MetaAnalyticsHelper.Source, metaView.OpenningSource);

            TrackEvent(MetaAnalyticsHelper.MetaRVMOpen);
        }

        void OnMetaClose(IMetaScopeAnalytics metaView) {
            eventCustomData.Add(MetaAnalyticsHelper.ModuleName, metaView.ModuleName);
            // Uses the id from the most recent open of any module.
            int openId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, openId);
            TrackEvent(MetaAnalyticsHelper.MetaRVMClose);
        }
    }
}
