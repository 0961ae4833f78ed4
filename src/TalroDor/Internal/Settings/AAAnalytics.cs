/*
 * Central analytics component that keeps a persistent player ID and a game counter in PlayerPrefs.
 * It reports each run to DalmevanSauce, to GameAnalytics as progression events and to Unity
 * Analytics as custom events, and exposes the player's A/B cohort. Start only publishes the
 * component in the static instance, so DOStart has to be called separately to load or create the
 * unique ID. A run is bracketed by OnGameStarted, which increments the saved count, and
 * OnGameFinished, which saves the high score, sends the result and raises OnGamePlayed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;

using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings.Editor;
using GameAnalyticsSDK;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.Analytics;
using UnityEngine.Analytics;


namespace TalroDor.Internal.Settings
{
    public class AAAnalytics : MonoBehaviour
    {
        public static AAAnalytics instance;
        
        /// <summary>
        /// Empty until CreateUniqueID runs from DOStart.
        /// </summary>
        public static string UNIQUEID = "";

        public const string PlayerPrefAbTestGroup = "ABCohort";
        public const string PlayerPrefFirstInstallDateTime = "FirstInstallDateTime";
        public const string PlayerPrefLastRetentionDayTracked = "LastRetentionDayTracked";
        private const int MaxRetentionDayToRecord = 30;

        bool _firstTimeUser = false;

        public RemoteConfig remoteConfig;

        const string TAG = "AAAnalytics";

        /// <summary>
        /// IsFirstTimeAppLaunched compares this stored count with 1; this class only reads the key.
        /// </summary>
        const string PrefsLaunchCount = "QuadaNo_AppLaunchCount";
        const string PrefsHighScore = "QuadaNo_HighScore";

        /// <summary>
        /// Exact game counts checked in OnGameFinished; Array.IndexOf matches only equal values, so
        /// a count of 10 matches and 11 does not.
        /// </summary>
        private static readonly int[] GameCountsToTrackOnTenjin = new[] { 2, 10, 100, 1000 };

        private QuadaNoSettings settings
        {
            get
            {
                return SOSingleton<QuadaNoSettings>.instance;
            }
        }

        AAABTests abTests { get { return SOSingleton<AAABTests>.instance; } }

        static bool _forcedMixpanelInit = false;

        static string[] _runningAbTests;

        /// <summary>
        /// True from OnGameStarted until OnGameFinished clears it.
        /// </summary>
        private static bool HasGameStarted { get; set; }

        #region Game count

        public const string GAME_COUNT = "GAME_COUNT";
        public const string GAME_START = "Game Start";

        /// <summary>
        /// Raised at the end of OnGameFinished with the saved game count and whether the level was
        /// completed.
        /// </summary>
        public static Action<int, bool> OnGamePlayed;

        [Tooltip("One of the game test groups you set up as a Custom Dimension 01 in GameAnalytics.")]
        [SerializeField]
        string _ForceABTestGroup;
        public string ForceABTestGroup
        {
            // Reading has a side effect: while a debug cohort is active, the serialized field is
            // overwritten with it, and the field keeps that value after the debug cohort is turned
            // off.
            get
            {
                if (abTests.IsDebugCohort())
                {
                    print("AAAnalytics - settings.runningAbTests.debugForcedCohort.IsDebugCohort = true");
                    _ForceABTestGroup = abTests.GetCohort();
                }
                else
                {
                    print("AAAnalytics - settings.runningAbTests.debugForcedCohort.IsDebugCohort = false");
                }
                return _ForceABTestGroup;
            }
        }

        public int _gameCount = 0;

        void Start()
        {
            instance = this;
        }


        public static string GetPlayerTestGroup()
        {
            return DalmevanSauce.GetPlayerCohort();
        }

        public void DOStart()
        {
            // The unique ID is ready when DOStart returns; StartCoroutine needs this GameObject to
            // be active.
            CreateUniqueID();
            InitializeFirebaseComponents();
            StartCoroutine(CODOStart());
        }

        private IEnumerator CODOStart()
        {
            yield return null;
        }

        void InitializeFirebaseComponents()
        {
        }

        public int gameCount
        {
            // Backed by the GAME_COUNT key with a default of 0, so gameCount++ reads and then
            // writes the key, e.g. a stored 4 becomes 5. The setter does not call
            // PlayerPrefs.Save.
            get
            {
                _gameCount = PlayerPrefs.GetInt(GAME_COUNT, 0);
                return _gameCount;
            }

            set
            {
                _gameCount = value;
                PlayerPrefs.SetInt(GAME_COUNT, value);
            }
        }

        #endregion

        #region Checks


        public static bool IsFirstTimeAppLaunched()
        {
            // True only when the stored count is exactly 1; a missing key reads as 0 and gives
            // false.
            return PlayerPrefs.GetInt(PrefsLaunchCount, 0) == 1;
        }

        #endregion

        /// <summary>
        /// create the player's unique ID. this ID is saved in the SDK prefs. if it doesn't exist, it creates it
        /// </summary>
        static void CreateUniqueID()
        {
            string _uniqueId;
            // A stored ID is reused so it stays stable across launches; otherwise a new GUID
            // string of 36 characters with hyphens is written and flushed at once with
            // PlayerPrefs.Save.
            if (PlayerPrefs.HasKey("UNIQUE_ID"))
            {
                print("NOT FIRST TIME APP LAUNCHED ==> GET UNIQUE IDENTIFIER");
                _uniqueId = PlayerPrefs.GetString("UNIQUE_ID");
                print("UNIQUE ID = " + _uniqueId);
                UNIQUEID = _uniqueId;
            }
            else
            {
                print("FIRST TIME APP LAUNCHED ==> CREATE UNIQUE IDENTIFIER");

                string tempID = Guid.NewGuid().ToString();
                print("UNIQUE ID = " + tempID);

                PlayerPrefs.SetString("UNIQUE_ID", tempID);
                PlayerPrefs.Save();

                UNIQUEID = tempID;
            }
        }
        
        #region CrossPromo Analytics

        public static void OnClickedCrossPromo(string thisGame, string gameClicked)
        {
            Dictionary<string, object> newEvent = new Dictionary<string, object>();
            newEvent.Add("thisGame", thisGame);
            newEvent.Add("gameClicked", gameClicked);
            Analytics.CustomEvent("Cross Promo - OnClicked", newEvent);
        }

        public static void OnShowCrossPromo(string thisGame, string gameShowed)
        {
            Dictionary<string, object> newEvent = new Dictionary<string, object>();
            newEvent.Add("thisGame", thisGame);
            newEvent.Add("gameShowed", gameShowed);
            Analytics.CustomEvent("Cross Promo - OnShow", newEvent);
        }

        #endregion

        public void OnGameStarted(int currentLevel)
        {
            DalmevanSauce.OnGameStarted();
            HasGameStarted = true;

            // Incremented before the progression event and the log, so both see the new count; the
            // level is padded to five digits, e.g. 7 becomes "00007".
            gameCount++;

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, UnityEngine.Application.version, currentLevel.ToString("00000"));

            
            AALog.Log(TAG, "OnGameStarted - game count = " + gameCount);
            Dictionary<string, object> newEvent = new Dictionary<string, object>();

            Analytics.CustomEvent(GAME_START, newEvent);

            Analytics.FlushEvents();
        }

        public void OnGameFinished(int currentLevel, bool levelComplete, int score, Dictionary<string, object> eventProperties = null)
        {
            float tempHighScore;

            // Float comparison against the saved best, e.g. a saved 120 and a score of 150 stores
            // 150; equal or lower scores leave it unchanged.
            tempHighScore = PlayerPrefs.GetFloat(PrefsHighScore, 0);
            if (score > tempHighScore)
            {
                PlayerPrefs.SetFloat(PrefsHighScore, score);
            }

            AALog.Log(TAG, "Sending progression event OnGameFinished - levelComplete? " + levelComplete + " to Game Analytics - Application.version " + UnityEngine.Application.version + " currentLevel = " + currentLevel.ToString("00000") + " - score = " + score);
            
            // A negative score is treated as no score. A completed level then sends 0 to
            // DalmevanSauce and a GameAnalytics event without a score, and a failed one sends a
            // GameAnalytics event without a score. DalmevanSauce.OnGameFinished is called only for
            // completed levels.
            if (levelComplete)
            {
                if (score >= 0)
                {
                    DalmevanSauce.OnGameFinished(levelComplete, score);
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, UnityEngine.Application.version, currentLevel.ToString("00000"), score);
                }
                else
                {
                    DalmevanSauce.OnGameFinished(levelComplete, 0);
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, UnityEngine.Application.version, currentLevel.ToString("00000"));
                }
            }
            else
            {
                if (score >= 0)
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, UnityEngine.Application.version, currentLevel.ToString("00000"), score);
                }
                else
                {
                    GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, UnityEngine.Application.version, currentLevel.ToString("00000"));
                }
            }

            Analytics.FlushEvents();

            // Uses the count already incremented by OnGameStarted and only writes a log line.
            if (Array.IndexOf(GameCountsToTrackOnTenjin, gameCount) > -1)
            {
                AALog.Log(TAG, "Sending " + gameCount + "_games_played event to Tenjin.");
            }

            // Cleared before OnGamePlayed fires, so handlers already see the run as over.
            HasGameStarted = false;

            if (OnGamePlayed != null)
            {
                OnGamePlayed(gameCount, levelComplete);
            }
        }
    }
}
