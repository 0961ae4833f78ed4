/*
 * Static wrapper around Unity's Social API. Init authenticates the local user, and
 * ProcessAuthentication stores the result in LEADERBOARD_INIT_IS_INITIALIZED. Showing the
 * leaderboard or achievements UI, and reporting a score, all require that flag and
 * Social.localUser.authenticated. The UI methods retry authentication when not ready, while
 * ReportScore drops the score without notice. The default leaderboard ID is read from the
 * QuadaNoSettings instance on each access.
 */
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
            AuthAndroid();
        }

        public static void AuthAndroid()
        {
            Social.localUser.Authenticate(ProcessAuthentication);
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
            // A failed authentication stores false, so IsInitialized stays false until a later
            // attempt succeeds.
            LEADERBOARD_INIT_IS_INITIALIZED = success;
        }

        public static void ShowLeaderboardUI()
        {
            if (IsInitialized())
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                // Only authentication is retried here; the leaderboard is not opened afterwards,
                // so the player has to ask again.
                AuthAndroid();
            }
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
            return LEADERBOARD_INIT_IS_INITIALIZED && Social.localUser.authenticated;
        }


        public static void ReportScore(string leaderboardID, int score)
        {
            if (IsInitialized())
            {
                // The report's outcome is only logged; a failed report is not retried.
                Social.ReportScore(score, leaderboardID, success => Debug.Log("Score " + score + " reported: " + success));
            }
        }

        public static void ReportScore(float score)
        {
            // The cast truncates toward zero, so a score of 12.9 is reported as 12.
            ReportScore(LEADERBOARDID, (int)score);
        }
        #endregion
    }
}
