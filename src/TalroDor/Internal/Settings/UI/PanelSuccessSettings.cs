/*
 * Look of the success panel: a delay, a tilt angle and four colours, read through the instance
 * that INIT registers.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "PanelSuccessSettings", menuName = "AA/PanelSuccessSettings")]
    public class PanelSuccessSettings : SOSingleton<PanelSuccessSettings>
    {
        /// <summary>
        /// Shared delay, declared above the header that marks the fields used only by the success
        /// panel.
        /// </summary>
        public float delay = 1f;
        [Header("Panel Success only")]
        public float anglePanelSuccess = 9.1f;
        public Color panelSuccessBorderColor = Color.white;
        public Color panelSuccessMainColor = Color.blue;
        public Color panelSuccessTextColor = Color.white;
        public Color panelSuccessRaduialRayonColor = Color.white;
        
        public override void INIT()
        {
            _instance = this;
        }
        
    }
}
