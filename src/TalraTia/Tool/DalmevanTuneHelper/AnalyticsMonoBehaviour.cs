/*
 * Attaches itself to AnalyticsFacade each time it is enabled and detaches each time it is
 * disabled, so observers watch it only while it is active.
 */
using TalraTia.Tool.DalmevanTuneHelper;
using UnityEngine;

namespace TalraTia.Tool.DalmevanTuneHelper {
  /// <summary>
  /// A simple monobehaviour registering itself to the AnalyticsFacade.
  /// </summary>
  public class AnalyticsMonoBehaviour : MonoBehaviour, IAnalyticsObservable {
    protected void OnEnable() {
      AnalyticsFacade.AttachObservable(this);
    }

    protected void OnDisable() {
      AnalyticsFacade.DettachObservable(this);
    }
  }
}
