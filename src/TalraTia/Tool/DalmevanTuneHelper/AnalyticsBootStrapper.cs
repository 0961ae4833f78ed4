/*
 * When analytics are enabled, Awake hands AnalyticsFacade its three observers, which also binds
 * any observables that registered earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using Dalmevan.Sauce.Internal.DalmevanTune.Analytics;

namespace TalraTia.Tool.DalmevanTuneHelper {
  public class AnalyticsBootStrapper : MonoBehaviour {
    private void Awake() {
      if (!DalmevanTuneSettings.Data.IsAnalyticsEnable) {
        return;
      }

      AnalyticsFacade.FillObservers(
        new List<AnalyticsObserver>{
          new MetaScopeAnalyticsObserver(),
          new MetaCollectAnalyticsObserver(),
          new MetaRVAnalyticsObserver()
        }
      );
    }

    /// <summary>
    /// Returns fixed configuration values: no enabled events listed, 50 events per file, a 10 s
    /// sender wait, a session count of 0 and a 300 s session id renewal.
    /// </summary>
    class AnalyticsConfig : IConfig {
      public string[] EnabledEvents() {
        return new string[] { };
      }

      public int GetMaxNumberOfEventsPerFile() {
        return 50;
      }

      public int GetSenderWaitIntervalSeconds() {
        return 10;
      }

      public int SessionCount() {
        return 0;
      }

      public int SessionIdRenewalIntervalInSeconds() {
        return 300;
      }
    }
  }
}
