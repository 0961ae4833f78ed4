/*
 * Holds an editor-side settings asset that keeps a reference to a stored lose counter, plus a
 * serializable list of output strings; INIT only registers the instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal.Settings.Editor
{
    [System.Serializable]
    public class AnalyticsEventValidatorDrawer
    {
        [SerializeField]
        public List<string> outputs;
    }
    
    
    public class AnalyticsEventValidator : SOSingleton<AnalyticsEventValidator>
    {
        [SerializeField]
        private GlobalPlayerPrefsInt totalLoseCount;
        
        public override void INIT()
        {
            _instance = this;
        }
        
       
    }
}
