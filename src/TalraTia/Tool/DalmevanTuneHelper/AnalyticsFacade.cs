/*
 * Pairs observables with observers. AttachObservable binds an observable to every observer whose
 * watched type it matches, and DettachObservable unbinds it. Observables attached before
 * FillObservers are queued and bound once the observer list arrives.
 */
using System.Collections.Generic;

namespace TalraTia.Tool.DalmevanTuneHelper {
/// <summary>
/// Provides a simple way to attach/detach observables.
///
/// Its role is to basically wire observer to their observables, so their responsibility is simplified and they can 
/// just focus on only one thing : watching their observables, and only their observables. They don't have to check if 
/// their observables exist and all that bullshit.
/// </summary>
  public static class AnalyticsFacade {
    public static List<AnalyticsObserver> observers = new List<AnalyticsObserver>();

    static bool IsInitialized = false;
    static List<IAnalyticsObservable> earlyBindings = new List<IAnalyticsObservable>();

    public static void FillObservers(List<AnalyticsObserver> observerList)
    {
      // Only the first call counts; any later list is ignored.
      if (IsInitialized)
      {
        return;
      }

      // Keeps the passed list itself, so later changes to that list change the observers.
      observers = observerList;

      // Set before the queue is replayed, so each replayed AttachObservable binds instead of
      // queueing again.
      IsInitialized = true;
      for (var i = 0; i < earlyBindings.Count; ++i)
      {
        AttachObservable(earlyBindings[i]);
      }
      earlyBindings.Clear();
    }

    public static void AttachObservable(IAnalyticsObservable observable)
    {
      if (!IsInitialized)
      {
        if (!earlyBindings.Contains(observable))
        {
          earlyBindings.Add(observable);
        }
        return;
      }

      for (var i = 0; i < observers.Count; ++i)
      {
        if (observers[i].IsCandidate(observable))
        {
          observers[i].Bind(observable);
        }
      }
    }

    public static void DettachObservable(IAnalyticsObservable observable)
    {
      if (!IsInitialized)
      {
        earlyBindings.Remove(observable);
        return;
      }
      for (var i = 0; i < observers.Count; ++i)
      {
        if (observers[i].IsCandidate(observable))
        {
          observers[i].Unbind(observable);
        }
      }
    }
  }
}
