using System.Collections.Generic;
using TalroDor.Internal.SOEvent;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Events;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using Dalmevan.Sauce.Internal;

#pragma warning disable CS0067
#if VSAPI
namespace TalroDor.Internal
{
    public class ABTestHandlerInterface : MonoBehaviour
    {
        [SerializeField] private protected AAGameEvent OnABTestInitialized;
        [SerializeField] AAABTests _AAABTests;
        
        public GlobalString COHORT;

        public virtual void Awake()
        {
            print("ABTestHandlerInterface Awake");
            if (!SOSingleton<AAABTests>._instance)
            {
                SOSingleton<AAABTests>._instance = _AAABTests;
            }
        }

        public virtual void Start()
        {
            print("ABTestHandlerInterface Start");
            UpdateCohort();
        }

        public virtual void UpdateCohort()
        {
            print("ABTestHandlerInterface UpdateCohort");
            COHORT.value = AAAnalytics.GetPlayerTestGroup();
            name += " " + (string) COHORT;
            
            
            GameAnalytics.SettingsGA.CustomDimensions01 = new List<string>();
            Setup();
        }

        public virtual void Setup()
        {
            _AAABTests.INIT_AT_START();
        }
    }
}

#endif
