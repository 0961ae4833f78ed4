/*
 * An analytics observer for IMetaRVAnalytics sources. Bind and Unbind attach to their
 * onRVCompleted event, and each completion sends MetaRVWatched with the stored module open id and
 * the RV type.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.DalmevanTuneHelper {
    public class MetaRVAnalyticsObserver : AnalyticsObserver {
        public override Type TypeWatched => typeof(IMetaRVAnalytics);
        public override string EventType => "meta";

        public override void Bind(IAnalyticsObservable observable) {
            if (!(observable is IMetaRVAnalytics metaRV)) return;

            metaRV.onRVCompleted += OnRVCompleted;
        }

        public override void Unbind(IAnalyticsObservable observable) {
            if (!(observable is IMetaRVAnalytics metaRV)) return;
            metaRV.onRVCompleted -= OnRVCompleted;
        }

        void OnRVCompleted(IMetaRVAnalytics metaRV, bool _value) {
            // The id is the one MetaScopeAnalyticsObserver stored when a module last opened, which
            // ties this event to that opening.
            int openId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId);
            eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, openId);
            eventCustomData.Add(MetaAnalyticsHelper.RvType, metaRV.RVType.ToString());
            TrackEvent(MetaAnalyticsHelper.MetaRVWatched);
        }
    }
}
