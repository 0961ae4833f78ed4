/*
 * A cohort forced by hand for debugging: while one is set, it is the player's cohort.
 */
using System;
using UnityEngine;

namespace TalroDor.Internal.ABTests
{
    [Serializable]
    public class AADebugForcedCohort
    {
        [SerializeField]
        string forcedCohort = "";

        public bool IsDebugCohort()
        {
            return !string.IsNullOrEmpty(forcedCohort);
        }

        public string GetCohort()
        {
            return forcedCohort;
        }

        public void UpdateForceCohort(string cohort)
        {
            forcedCohort = cohort;
        }
    }
}
