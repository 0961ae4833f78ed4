using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;
using TalroDor.Internal.Settings;
using TalroDor.Internal;

namespace TalroDor.Internal
{
    public static class LeaderboardManager
    {
        #region Variables

        public static bool LEADERBOARD_INIT_IS_INITIALIZED = false;
        private static ILeaderboard lb = null;
        public static string LEADERBOARDID
        {
            get
            {
                return quadaNoSettings.ios_leadrboard_id;
            }
        }

        private static QuadaNoSettings quadaNoSettings
        {
            get
            {
                return QuadaNoSettings.instance;
            }
        }

        #endregion
        #region public functions

        public static void Init()
        {
        }

        public static void AuthAndroid()
        {
        }


        static void serviceNotReadyHandler (string error)
        {
            Debug.Log ("Service is not ready");
        }

        static void serviceReadyHandler ()
        {
            Debug.Log ("Service is ready");
        }

        public static void ProcessAuthentication(bool success)
        {
        }

        public static void ShowLeaderboardUI()
        {
        }

        public static void ShowAchievementsUI()
        {
            if (IsInitialized())
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                AuthAndroid();
            }
        }

        public static bool IsInitialized()
        {
            return false;
        }


        public static void ReportScore(string leaderboardID, int score)
        {
        }

        public static void ReportScore(float score)
        {
        }
        #endregion
    }
}
