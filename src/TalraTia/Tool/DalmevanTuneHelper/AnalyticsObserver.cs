/*
 * Base for analytics observers. Subclasses name the type they watch and their event type, and
 * subscribe in Bind. Their handlers fill eventCustomData and call TrackEvent, which sends the
 * event with that data and then clears it.
 */
using System;
using System.Collections.Generic;
using Dalmevan.Sauce.Internal.DalmevanTune.Analytics;

namespace TalraTia.Tool.DalmevanTuneHelper {
  public abstract class AnalyticsObserver {
    /// <summary>
    /// Shared by every event this observer sends; the Dictionary.Add calls in subclasses rely on it
    /// being empty before each event.
    /// </summary>
    protected Dictionary<string, object> eventCustomData = new Dictionary<string, object>();

    /// <summary>
    /// Used by functions like FillObservers to determine which observable it should target.
    /// So for exemple when you try to Bind(anyObject : IAnalyticsObserver), the first thing AnalyticsFacade will
    /// check is if the type of the class ask this BaseObserver, then if this BaseObserver agree to watch this object.
    /// Please note that using a cast is advised as the only thing that has to match for the observer to respond is
    /// observable class, meaning that if you create an AntotherObservable class, an AnalyticsObserver expecting an 
    /// AnalyticsObservable would respond to the demand to track AnotherObservable class, which could be undesirable.
    /// </summary>
    public abstract Type TypeWatched { get; }

    /// <summary>
    /// The type of the event we want to track.
    /// </summary>
    public abstract string EventType { get; }

    public abstract void Bind(IAnalyticsObservable observable);
    public abstract void Unbind(IAnalyticsObservable observable);

    public bool IsCandidate(IAnalyticsObservable observable) {
      // True when the observable's runtime type is TypeWatched, derives from it or implements it.
      // For example, any class implementing IMetaCollectorAnalytics matches
      // MetaCollectAnalyticsObserver.
      return TypeWatched.IsAssignableFrom(observable.GetType());
    }

    protected void TrackEvent(string eventName) {
      if (!DalmevanTuneSettings.Data.IsAnalyticsEnable) {
        return;
      }

      AnalyticsManager.Instance.TrackEvent(eventName, eventCustomData, EventType);
      eventCustomData.Clear();
    }
  }
}
