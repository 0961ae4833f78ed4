/*
 * Colours, angle and delay of the game-over banner. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "PanelGameOverSettings", menuName = "AA/PanelGameOverSettings")]
    public class PanelGameOverSettings : SOSingleton<PanelGameOverSettings>
    {
        /// <summary>
        /// The defaults give a red banner with a white border and white text; values saved in the
        /// asset replace them.
        /// </summary>
        public Color panelGameOverMainColor = Color.red;
        public Color panelGameOverBorderColor = Color.white;
        public Color panelGameOverTextColor = Color.white;
        /// <summary>
        /// Has no initializer, so a new asset starts at 0.
        /// </summary>
        public float anglePanelGameOVer;
        /// <summary>
        /// A new asset starts at 1.
        /// </summary>
        public float delay = 1f;

        /// <summary>
        /// INIT only points _instance at this asset and changes no setting.
        /// </summary>
        public override void INIT()
        {
            _instance = this;
        }
    }
}
