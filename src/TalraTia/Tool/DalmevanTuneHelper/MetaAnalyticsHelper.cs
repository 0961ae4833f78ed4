/*
 * Holds the event names and parameter keys shared by the meta analytics code. The collect observer
 * uses the pack and item collected event names and the pack, item and module keys.
 */
namespace TalraTia.Tool.DalmevanTuneHelper {
  public static class MetaAnalyticsHelper {
    //Events
    public static readonly string MetaRVMOpen = "meta_rvm_open";
    public static readonly string MetaRVMClose = "meta_rvm_close";
    public static readonly string MetaPackCollected = "meta_pack_collected";
    public static readonly string MetaItemCollected = "meta_item_collected";
    public static readonly string MetaRVWatched = "meta_rv_watched";
    
    //Params
    public static readonly string Source = "source";
    public static readonly string ModuleName = "module_name";
    /// <summary>
    /// Also serves as the key under which MetaCollectAnalyticsObserver reads the module open id
    /// from BinaryPrefs.
    /// </summary>
    public static readonly string ModuleOpenId = "module_open_id"; 
    public static readonly string ModuleOpenCount = "module_open_count"; 
    public static readonly string PackName = "pack_name"; 
    public static readonly string PackId = "pack_id"; 
    public static readonly string ItemName = "item_name"; 
    public static readonly string ItemId = "item_id"; 
    public static readonly string ItemQuantity = "item_quantity"; 
    public static readonly string RvType = "rv_type";
  }
}
