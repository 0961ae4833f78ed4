/*
 * Settings asset of the start button. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ButtonStartSettings", menuName = "AA/ButtonStartSettings")]
    public class ButtonStartSettings : SOSingleton<ButtonStartSettings>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
