/*
 * The one entry point for setup that depends on remote config: when enabled, it subscribes the
 * callback and starts the manager, otherwise it calls the callback at once.
 */
using Dalmevan.Sauce.Internal.DalmevanTune.RemoteConfig;

namespace TalraTia.Tool.DalmevanTuneHelper {
    public static class RemoteConfigHelper {
        /// <summary>
        /// Enables all the Remote Custom-Data Subscribe events that use them
        /// </summary>
        public static void SubscribeAndInit(RemoteConfigManager.OnInitFinishedHandler onInitFinished) {
            if (DalmevanTuneSettings.Data.IsRemoteConfigsEnable) {
                RemoteConfigManager.Instance.Subscribe(onInitFinished);
                RemoteConfigManager.Instance.Init("4.2.0");
            } else {
                // The callback gets an explanatory message in place of an error;
                // CycleController.Initialize does not read it.
                onInitFinished.Invoke("The Remote Settings are disabled");
            }
        }
    }
}
