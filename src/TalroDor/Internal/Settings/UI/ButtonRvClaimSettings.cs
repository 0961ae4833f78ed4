/*
 * Colours of the rewarded-video claim button. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    [CreateAssetMenu(fileName = "ButtonRvClaimSettings", menuName = "AA/ButtonRvClaimSettings")]
    public class ButtonRvClaimSettings : SOSingleton<ButtonRvClaimSettings>
    {
        /// <summary>
        /// These defaults, a white outline and text on a green body, apply only until an asset's
        /// saved values replace them.
        /// </summary>
        public Color buttonRvCLaimOulineColor = Color.white;
        public Color buttonRvCLaimTextColor = Color.white;
        public Color buttonRvCLaimMainColor = Color.green;

        /// <summary>
        /// INIT only points _instance at this asset and leaves every colour as it is.
        /// </summary>
        public override void INIT()
        {
            _instance = this;
        }
    }
}
