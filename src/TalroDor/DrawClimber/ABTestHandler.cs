/*
 * Exposes feature flags as read-only boolean properties. Most of them read the live value of a
 * GlobalBool asset assigned in the inspector, and a few return fixed constants. The object
 * survives scene loads. Start waits one frame before it publishes itself through the static
 * instance and isInit, so code that reads ABTestHandler.instance before then sees its previous
 * value. Setup copies the cohort, runs the base setup, then overrides the dynamic resolution flag
 * by platform and Android SDK level before it raises OnABTestInitialized.
 */
using System;
using System.Collections;
using TalroDor.Internal;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ABTestHandler : ABTestHandlerInterface
    {
        /// <summary>
        /// Copied from COHORT.value at the very start of Setup, before base.Setup runs, so it holds
        /// the cohort as it stood at that moment.
        /// </summary>
        public string currentCohort;
        /// <summary>
        /// Set true in the same step that assigns instance, one frame after Start, so it can be
        /// polled to know when instance is usable.
        /// </summary>
        [NonSerialized] public static bool isInit = false;

		#region private SerializeField
        [SerializeField] GlobalVariables _globalVariables;

        [SerializeField] GlobalBool Control1;
        // ---
        [SerializeField] GlobalBool _ABT_103_NewPortionFeature;
        [SerializeField] GlobalBool _ABT_103_longerLevels;
        [SerializeField] GlobalBool _ABT_103_HapticSteps;
        [SerializeField] GlobalBool _ABT_103_IAWaitForPlayer;
        [SerializeField] GlobalBool _ABT_103_TestingShop;
        [SerializeField] GlobalBool _ABT_103_TestingMeta;
        [SerializeField] GlobalBool _useWorldMap;
        // ---
        [SerializeField] GlobalBool _ABT_111_BTN_CLAIM_VISIBLE;
        [SerializeField] GlobalBool _ABT_111_DRAW_ANYWHERE;
        [SerializeField] GlobalBool _ABT_111_BOOST_AFTER_DRAW;
        [SerializeField] GlobalBool _ABT_111_NO_ADS_MAIN_SCENE;
        [SerializeField] GlobalBool _ABT_111_QUESTS;
        [SerializeField] GlobalBool _ABT_111_BOOST_AT_START_RV;
        [SerializeField] GlobalBool _ABT_111_FS_WHEN_REACH_END;
        // ---
        [SerializeField] GlobalBool _ABT_120_ENDGAME_CHEST;
        [SerializeField] GlobalBool _ABT_120_ENDGAME_JUMP;
        [SerializeField] GlobalBool _ABT_120_ENDGAME_PODIUM;
        [SerializeField] GlobalBool _ABT_120_ENDGAME_ALL;
        [SerializeField] GlobalBool _ABT_120_LEVEL_MANAGER_2;
        [SerializeField] GlobalBool _ABT_120_MASS_V1_FORMULA;
        // ---
        [SerializeField] GlobalBool _ABT_130_IncrementalInk;
        [SerializeField] GlobalBool _ABT_130_SmileyOpponent;
        [SerializeField] GlobalBool _ABT_130_LEVEL_VARIATIONS;
        [SerializeField] GlobalBool _ABT_130_KEY_CHESTTOOM_FREQ;
        /// <summary>
        /// Unlike the other assets, this one is written by Setup, which replaces whatever value it
        /// held with a platform-dependent one.
        /// </summary>
        [SerializeField] GlobalBool _ABT_130_DYNAMIC_RESOLUTION;
        [SerializeField] GlobalBool _ABT_130_FOV_BIGGER;
        [SerializeField] GlobalBool _ABT_130_IN_GAME_BACK_BTN;
        [SerializeField] GlobalBool _ABT_130_BETTER_ONBOARDING;
        [SerializeField] GlobalBool _ABT_130_PHYSIC_MULT_BY_2;
        [SerializeField] GlobalBool _ABT_130_CAM_FARTHER;        
        [SerializeField] GlobalBool _ABT_130_SkinsGameplay_HELICO;
        [SerializeField] GlobalBool _ABT_130_SkinsGameplay_ROBOT;
        // ---
        [SerializeField] GlobalBool _ABT_121_CONTRE_ABTEST;
        #endregion
        #region Public Properties
        /// <summary>
        /// Static constants with no backing asset, readable without an instance; of the three, only
        /// FLIPMAN is true.
        /// </summary>
        public static bool ABT3_MONET_FUNRACE
        {
            get
            {
                return false;
            }
        }
        public static bool ABT3_MONET_FLIPMAN
        {
            get
            {
                return true;
            }
        }
        public static bool ABT3_MONET_TRAINTAXI
        {
            get
            {
                return false;
            }
        }
        // ---
        [HideInInspector]
        public bool newPortionFeature
        {
            // Nothing is cached: each read goes straight to the GlobalBool's value, and the
            // asset-backed properties below follow the same pattern.
            get
            {
                return _ABT_103_NewPortionFeature.value;
            }
        }
        [HideInInspector]
        public bool hapticSteps
        {
            // Fixed true instead of reading _ABT_103_HapticSteps, so the hapticSteps checks in
            // Arm.OnCollisionEnter always pass once instance is set.
            get
            {
                return true;
            }
        }
        [HideInInspector]
        public bool iAWaitForPlayer
        {
            get
            {
                return _ABT_103_IAWaitForPlayer.value;
            }
        }
        [HideInInspector]
        public bool testingShop
        {
            // Fixed true; the _ABT_103_TestingShop asset is not consulted.
            get
            {
                return true;
            }
        }
        [HideInInspector]
        public bool testingMeta
        {
            get
            {
                return _ABT_103_TestingMeta.value;
            }
        }
        // ---
        [HideInInspector]
        public bool BTN_CLAIM_VISIBLE
        {
            get
            {
                return _ABT_111_BTN_CLAIM_VISIBLE.value;
            }
        }
        [HideInInspector]
        public bool DRAW_ANYWHERE
        {
            // Fixed false; the _ABT_111_DRAW_ANYWHERE asset is not consulted.
            get
            {
                return false;
            }
        }
        [HideInInspector]
        public bool BOOST_AFTER_DRAW
        {
            get
            {
                return _ABT_111_BOOST_AFTER_DRAW.value;
            }
        }
        [HideInInspector]
        public bool NO_ADS_MAIN_SCENE
        {
            get
            {
                return _ABT_111_NO_ADS_MAIN_SCENE.value;
            }
        }
        [HideInInspector]
        public bool QUESTS
        {
            get
            {
                return _ABT_111_QUESTS.value;
            }
        }
        [HideInInspector]
        public bool BOOST_AT_START_RV
        {
            get
            {
                return _ABT_111_BOOST_AT_START_RV.value;
            }
        }
        [HideInInspector]
        public bool FS_WHEN_REACH_END
        {
            get
            {
                return _ABT_111_FS_WHEN_REACH_END.value;
            }
        }
        // ---
        [SerializeField] GlobalBool[] CONTREABTEST_LIST_TO_DISABLE
        {
            // Fetched from the AAABTests singleton on every read rather than stored here, and
            // there is no setter.
            get
            {
                return SOSingleton<AAABTests>.instance.GetToDisableIfContreABTest() ;
            }
        }
        [HideInInspector]
        public bool ENDGAME_CHEST
        {
            get { return _ABT_120_ENDGAME_CHEST.value; }
        }
        // ---
        [HideInInspector] public bool ENDGAME_JUMP
        {
            get
            {
                return _ABT_120_ENDGAME_JUMP.value;
            }
        }
        // ---
        [HideInInspector] public bool ENDGAME_PODIUM
        {
            get { return _ABT_120_ENDGAME_PODIUM.value; }
        }
        // ---
        [HideInInspector] public bool ENDGAME_ALL
        {
            get { return _ABT_120_ENDGAME_ALL.value; }
        }
        // ---
        [HideInInspector] public bool LEVEL_MANAGER_2
        {
            get { return _ABT_120_LEVEL_MANAGER_2.value; }
        }
        // ---
        [HideInInspector] public bool MASS_V1_FORMULA
        {
            get { return _ABT_120_MASS_V1_FORMULA.value; }
        }
        // ---
        [HideInInspector] public bool IncrementalInk
        {
            get { return _ABT_130_IncrementalInk.value; }
        }
        // ---
        [HideInInspector] public bool SmileyOpponent
        {
            get { return _ABT_130_SmileyOpponent.value; }
        }
        // ---
        [HideInInspector] public bool LEVEL_VARIATIONS
        {
            get { return _ABT_130_LEVEL_VARIATIONS.value; }
        }
        // ---
        [HideInInspector] public bool KEY_CHESTTOOM_FREQ
        {
            get { return _ABT_130_KEY_CHESTTOOM_FREQ.value; }
        }
        // ---
        [HideInInspector] public bool DYNAMIC_RESOLUTION
        {
            get { return _ABT_130_DYNAMIC_RESOLUTION.value; }
        }
        // ---
        [HideInInspector] public bool FOV_BIGGER
        {
            get { return _ABT_130_FOV_BIGGER.value; }
        }
        // ---
        [HideInInspector] public bool IN_GAME_BACK_BTN
        {
            get { return _ABT_130_IN_GAME_BACK_BTN.value; }
        }
        // ---
        [HideInInspector] public bool BETTER_ONBOARDING
        {
            get { return _ABT_130_BETTER_ONBOARDING.value; }
        }
        // ---
        [HideInInspector] public bool PHYSIC_MULT_BY_2
        {
            get { return _ABT_130_PHYSIC_MULT_BY_2.value; }
        }
        // ---
        [HideInInspector] public bool CAM_FARTHER
        {
            get { return _ABT_130_CAM_FARTHER.value; }
        }
        // ---
        [HideInInspector] public bool SkinsGameplay_HELICO
        {
            get { return _ABT_130_SkinsGameplay_HELICO.value; }
        }
        // ---
        [HideInInspector] public bool SkinsGameplay_ROBOT
        {
            get { return _ABT_130_SkinsGameplay_ROBOT.value; }
        }
        // ---
        [HideInInspector] public bool CONTREABTEST
        {
            get { return _ABT_121_CONTRE_ABTEST.value; }
        }
        #endregion
        /// <summary>
        /// Assigned in COStart one frame after Start, not in Awake; any later instance reaching
        /// COStart overwrites it.
        /// </summary>
        public static ABTestHandler instance ;
        /// <summary>
        /// DontDestroyOnLoad keeps the handler and its flags alive across scene loads.
        /// </summary>
        public override void Awake() {
            base.Awake() ;
            DontDestroyOnLoad (gameObject);
        }
        public override void Start() {
            base.Start() ;
            StartCoroutine(COStart()) ;
        }
        /// <summary>
        /// The single yield delays the assignments by one frame, so objects whose Start runs in the
        /// same frame still see the old instance and isInit.
        /// </summary>
        IEnumerator COStart() {
            yield return null ;
            instance = this ;
            isInit = true ;
        }
        /// <summary>
        /// Order matters: the cohort is snapshotted first, base.Setup runs, the dynamic resolution
        /// flag is overridden, and only then is OnABTestInitialized raised.
        /// </summary>
        public override void Setup() {
            currentCohort = COHORT.value;
            base.Setup();

            // In the editor the flag is forced true. On a device it is false when SDK_INT is above
            // 25 and true otherwise: SDK_INT 30 gives false, 25 gives true.
            if (Application.isEditor)
            {
                _ABT_130_DYNAMIC_RESOLUTION.value = true;
            }
            else
            {
                print("_ABT_130_DYNAMIC_RESOLUTION.value = CHECKING....");

                if (getSDKInt() > 25)
                {
                    print("_ABT_130_DYNAMIC_RESOLUTION.value = false;");
                    _ABT_130_DYNAMIC_RESOLUTION.value = false;
                }
                else
                {
                    print("_ABT_130_DYNAMIC_RESOLUTION.value = false;");
                    _ABT_130_DYNAMIC_RESOLUTION.value = true;
                }
            }


            // Local helper that reads the static SDK_INT field of android.os.Build.VERSION through
            // AndroidJavaClass; the using block disposes the Java class handle after the read.
            int getSDKInt()
            {
                using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
                {
                    return version.GetStatic<int>("SDK_INT");
                }
            }
            // Raised last, after the override, so listeners read the final DYNAMIC_RESOLUTION
            // value.
            OnABTestInitialized.Raise();
        }
    }
}
