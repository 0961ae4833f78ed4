/*
 * ScriptableObject singleton that groups A/B test flag assets into running, validated and canceled
 * arrays and resets their values at start-up. It also answers cohort questions. Forced-cohort
 * reads and writes go through the serialized debugForcedCohort object, and a write is also passed
 * on to DalmevanSauce.SetPlayerCohort. INIT_AT_START should run before game code reads the flags,
 * because it sets the running and canceled flags to false and the validated ones to true.
 * IsAbTestCohortOrIsValidated accepts a name that equals the player's SDK cohort or that belongs
 * to a validated flag asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Dalmevan.Sauce.Internal;

using TalroDor.Internal.Settings.Editor;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.ABTests
{
    [ CreateAssetMenu]
    public class AAABTests : SOSingleton<AAABTests>
    {
        bool enableABTest = false;

        /// <summary>
        /// NonSerialized, so this flag is not saved with the asset and starts false whenever the
        /// object is reloaded.
        /// </summary>
        [NonSerialized]
        public bool forceCohortInEditor = false;

        /// <summary>
        /// IsDebugCohort, GetCohort and UpdateForceCohort all delegate to this serialized object,
        /// so the forced cohort is kept with the asset's data.
        /// </summary>
        [SerializeField]
        AADebugForcedCohort debugForcedCohort;
        public bool IsDebugCohort()
        {
            return debugForcedCohort.IsDebugCohort();
        }

        public string GetCohort()
        {
            return debugForcedCohort.GetCohort();
        }

        /// <summary>
        /// Writes the debug object's forced cohort first, then the player cohort in DalmevanSauce;
        /// ABTestCohort reads the SDK side, not the debug object.
        /// </summary>
        public void UpdateForceCohort(string cohort)
        {
            debugForcedCohort.UpdateForceCohort(cohort);
            DalmevanSauce.SetPlayerCohort(cohort);
        }

        /// <summary>
        /// INIT_AT_START sets each of these to false, and both name-list properties below are built
        /// from their asset names.
        /// </summary>
        [SerializeField]
        GlobalBool[] RunningABTests;

        [SerializeField]
        GlobalBool[] ToDisableIfContreABTest;

        /// <summary>
        /// Set to true at start-up; IsABTestValidated looks names up only in this array.
        /// </summary>
        [SerializeField]
        GlobalBool[] ValidatedABTests;

        [SerializeField]
        GlobalBool[] CanceledABTests;

        [SerializeField]
        GlobalBool[] notUsed;

        [SerializeField]
        List<RunningAbtestClass> allABTests;

        DalmevanSettings settings;

        public GlobalString currentCohort;

        /// <summary>
        /// Pairs one flag with display data: GetColorSO returns green when the flag is true and
        /// gray when it is false, at alpha 1 in both cases.
        /// </summary>
        public class RunningAbtestClass
        {
            public GlobalBool cond;
            float alpha = 1f;

            public RunningAbtestClass(GlobalBool cond, bool isInRunningAbTest)
            {
                this.cond = cond;

                if (isInRunningAbTest)
                {
                    alpha = 1f;
                }
                else
                {
                    alpha = 0.5f;
                }
                alpha = 1f;
            }

            string _info
            {
                get
                {
                    return this.cond.textInfo;
                }
            }

            Color GetColorSO()
            {
                Color tempColor = Color.green;
                if (this.cond.value)
                {
                    tempColor = Color.green;
                }
                else
                {
                    tempColor = Color.gray;
                }
                alpha = 1f;
                tempColor.a = alpha;

                return tempColor;
            }
        }

        public override void INIT()
        {
            _instance = this;
        }

		public GlobalBool[] GetRunningAbTest()
        {
            return RunningABTests;
        }

        public GlobalBool[] GetToDisableIfContreABTest()
        {
            return ToDisableIfContreABTest;
        }

        List<string> GameAnalyticsCustomDimension01
        {
            get
            {

                return GameAnalyticsSDK.GameAnalytics.SettingsGA.CustomDimensions01;
            }
        }

        /// <summary>
        /// Builds a new list on each read and replaces spaces with underscores, e.g. an asset named
        /// "Big Jump" gives "Big_Jump".
        /// </summary>
        public List<string> _RunningABTestsForGA
        {
            get
            {
                List<string> tempList = new List<string>();
                foreach (GlobalBool tempGB in RunningABTests)
                {
                    tempList.Add(tempGB.name.Replace(" ", "_"));
                }
                return tempList;
            }
        }

        // --- for Dalmevan Sauce Analytics

        public List<string> _RunningABTestsForDalmevanSauce
        {
            get
            {
                List<string> tempList = new List<string>();
                foreach (GlobalBool tempGB in RunningABTests)
                {
                    tempList.Add(tempGB.name);
                }
                return tempList;
            }
        }


        /// <summary>
        /// Linear scan that returns the first flag whose name matches exactly and null when none
        /// matches; with duplicate names the earlier entry wins.
        /// </summary>
        GlobalBool GetGlobalBool(string Name)
        {
            foreach (RunningAbtestClass temp in allABTests)
            {
                if (temp.cond.name == Name)
                {
                    return temp.cond;
                }
            }
            return null;
        }

        /// <summary>
        /// init ab test by setting up running / validated / canceled abtest ; each must have a unique name
        /// </summary>
        public void INIT_AT_START()
        {
            // Loads the settings asset from Resources only the first time; later calls keep the
            // loaded reference.
            if (settings == null) settings = Resources.Load<DalmevanSettings>("DalmevanSettings");

            foreach (GlobalBool tempBool in RunningABTests)
            {
                tempBool.value = false;
            }

            // Order matters for an asset listed in several arrays: the last loop to touch it
            // decides, so validated overrides running and canceled overrides validated.
            foreach (GlobalBool tempBool in ValidatedABTests)
            {
                tempBool.value = true;
            }

            foreach (GlobalBool tempBool in CanceledABTests)
            {
                tempBool.value = false;
            }

            /// -- here if we don't run at all the AB test we cancel ABSOLUTELY everything
			enableABTest = false;
            if (!enableABTest)
            {
                for (int i = 0; i < RunningABTests.Length; i++)
                {
                    RunningABTests[i].value = false;
                }
                return;
            }
            for (int i = 0; i < RunningABTests.Length; i++)
            {
                string sbToTest = RunningABTests[i].name;

                GlobalBool tempGB = GetGlobalBool(sbToTest);

                if (tempGB)
                {
                    tempGB.value = false;
                }
            }
        }

        /// <summary>
        /// Both checks use exact string comparison, e.g. with SDK cohort "B" a call with "B"
        /// returns true even if no validated flag is named "B".
        /// </summary>
        public bool IsAbTestCohortOrIsValidated(string s)
        {
            return ABTestCohort() == s || IsABTestValidated(s);
        }

        public string ABTestCohort()
        {
            return AAAnalytics.GetPlayerTestGroup();
        }

        public bool IsABTestValidated(string s)
        {
            for (int i = 0; i < ValidatedABTests.Length; i++)
            {
                if (ValidatedABTests[i].name == s)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
