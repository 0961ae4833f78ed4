/*
 * Adds AnalyticsFacade registration to View<S>: it is attached on enable and detached on disable,
 * so observers that match its type bind to it only while it is enabled.
 */
using TalraTia.Tool.DalmevanTuneHelper;
using UnityEngine;
using TalraTia.Tech;

namespace TalraTia.Tool.DalmevanTuneHelper {
  /// <summary>
  /// A simple "view" monobehaviour registering itself to the AnalyticsFacade.
  /// "view" as in the original MVC pattern.
  /// </summary>
  public abstract class AnalyticsView<S> : View<S>, IAnalyticsObservable where S : MonoBehaviour {
    protected void OnEnable() {
      AnalyticsFacade.AttachObservable(this);
    }

    protected void OnDisable() {
      AnalyticsFacade.DettachObservable(this);
    }
  }
}
