/*
 * Reports pack and item collection. It binds to observables implementing IMetaCollectorAnalytics
 * by subscribing to their packCollected and itemCollected events. Each handler fills the event
 * data with the names and ids it receives plus a stored module open id, then tracks the event
 * under the "meta" type.
 */
using System;
using TalraTia.Tech;

namespace TalraTia.Tool.DalmevanTuneHelper {
  public class MetaCollectAnalyticsObserver : AnalyticsObserver {
    public override Type TypeWatched {
      get { return typeof(IMetaCollectorAnalytics); }
    }

    public override string EventType {
      get { return "meta"; }
    }

    public override void Bind(IAnalyticsObservable observable) {
      // An observable that does not match leaves nothing subscribed.
      IMetaCollectorAnalytics _metaCollectorAnalytics = observable as IMetaCollectorAnalytics;
      if (_metaCollectorAnalytics == null) {
        return;
      }

      _metaCollectorAnalytics.packCollected += OnPackCollected;
      _metaCollectorAnalytics.itemCollected += OnItemCollected;
    }

    public override void Unbind(IAnalyticsObservable observable) {
      IMetaCollectorAnalytics _metaCollectorAnalytics = observable as IMetaCollectorAnalytics;
      if (_metaCollectorAnalytics == null) {
        return;
      }

      // Removing the same handlers undoes Bind; an observable bound twice needs two Unbind calls.
      _metaCollectorAnalytics.packCollected -= OnPackCollected;
      _metaCollectorAnalytics.itemCollected -= OnItemCollected;
    }

    private void OnPackCollected(int _id, string _name, string _moduleName) {
      eventCustomData.Add(MetaAnalyticsHelper.PackName, _name);
      eventCustomData.Add(MetaAnalyticsHelper.PackId, _id);
      eventCustomData.Add(MetaAnalyticsHelper.ModuleName, _moduleName);
      
      // Reads the stored module open id, passing 0 as the fallback, and sends it with the event.
      int _moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId, 0); 
      eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, _moduleOpenId);
      
      TrackEvent(MetaAnalyticsHelper.MetaPackCollected);
    }
    
    /// <summary>
    /// Adds five parameters plus the module open id; any key already in the dictionary would make
    /// Add throw.
    /// </summary>
    private void OnItemCollected(int id, int packId, string name, int amount, string moduleName) {
      eventCustomData.Add(MetaAnalyticsHelper.ItemName, name);
      eventCustomData.Add(MetaAnalyticsHelper.ItemId, id);
      eventCustomData.Add(MetaAnalyticsHelper.PackId, packId);
      eventCustomData.Add(MetaAnalyticsHelper.ItemQuantity, amount);
      eventCustomData.Add(MetaAnalyticsHelper.ModuleName, moduleName);
      
      int _moduleOpenId = BinaryPrefs.GetInt(MetaAnalyticsHelper.ModuleOpenId, 0);
      eventCustomData.Add(MetaAnalyticsHelper.ModuleOpenId, _moduleOpenId);
      
      TrackEvent(MetaAnalyticsHelper.MetaItemCollected);
    }
  }
}
