/*
 * The contracts between the analytics observers and what they watch: an observable is any
 * IAnalyticsObservable; meta views report their visibility, collectors the packs and items they
 * grant, RV modules the rewarded videos watched.
 */
namespace TalraTia.Tool.DalmevanTuneHelper {
  public interface IAnalyticsObservable {
  }

  public delegate void MetaViewShowEvent(IMetaScopeAnalytics view);

  public interface IMetaScopeAnalytics : IAnalyticsObservable {
    bool VisibilityState { get; }
    string ModuleName { get; }
    string OpenningSource { get; set; }
    event MetaViewShowEvent showStateChanged;
  }

  public delegate void PackEvent(int packId, string packName, string moduleName);

  public delegate void ItemCollectEvent(int itemId, int packId, string itemName, int amount, string moduleName);

  public interface IMetaCollectorAnalytics : IAnalyticsObservable {
    event PackEvent packCollected;
    event ItemCollectEvent itemCollected;
  }

  public enum RewardedVideoType {
    RVClaim,
    RVMultiplier
  }

  public delegate void RVEvent(IMetaRVAnalytics source, bool completed);

  public interface IMetaRVAnalytics : IAnalyticsObservable {
    RewardedVideoType RVType { get; }
    event RVEvent onRVCompleted;
  }
}
