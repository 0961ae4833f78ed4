/*
 * Gives a SingletonMB the same registration as AnalyticsMonoBehaviour. OnEnable attaches the
 * instance to AnalyticsFacade and OnDisable detaches it, so observers that match its type bind to
 * it only while it is enabled.
 */
using TalraTia.Tool.DalmevanTuneHelper;
using UnityEngine;
using TalraTia.Tech;

namespace TalraTia.Tool.DalmevanTuneHelper {
  /// <summary>
  /// A simple singleton monobehaviour registering itself to the AnalyticsFacade. 
  /// 
  /// For scene specific singleton, you may want to declare
  /// one or more other version of this class, where you replace the Factory creation pattern
  /// which makes this singleton instance object lazy.
  /// 
  /// You can alse declare Eager singletons whose instances persists between scenes, which would be as simple
  /// as instanciating the singletonInstance at the beginning of the programm.
  /// </summary>
  public abstract class AnalyticsSingletonMB<S> : SingletonMB<S> , IAnalyticsObservable where S : MonoBehaviour {
    protected void OnEnable() {
      AnalyticsFacade.AttachObservable(this);
    }

    protected void OnDisable() {
      AnalyticsFacade.DettachObservable(this);
    }
  }
}
