/*
 * Loads the DalmevanTuneSettingsData asset from Resources on the first read of Data and caches it;
 * its flags decide whether analytics and remote configs are used.
 */
using UnityEngine;

namespace TalraTia.Tool.DalmevanTuneHelper {
    //----------------------------------------------------------------------------------------------------
    // DalmevanTune Settings
    //----------------------------------------------------------------------------------------------------
    public static class DalmevanTuneSettings {
        public const string dataPath = "DalmevanTuneSettings";

        static DalmevanTuneSettingsData data;

        public static DalmevanTuneSettingsData Data {
            get {
                if (data == null) {
                    // Resources.Load returns null when no asset is found, so the load is tried
                    // again on each access until it succeeds.
                    data = Resources.Load<DalmevanTuneSettingsData>(dataPath);
                }

                return data;
            }
        }
    }

    [CreateAssetMenu(fileName = "DalmevanTuneSettings", menuName = "TalraTia/DalmevanTune/Settings")]
    public class DalmevanTuneSettingsData : ScriptableObject {
        public bool IsAnalyticsEnable = false;
        /// <summary>
        /// Read by CycleController, CycleData and RemoteConfigHelper before any call to the remote
        /// config service.
        /// </summary>
        public bool IsRemoteConfigsEnable = false;
    }
}
