/*
 * Settings asset of the start button: colours of its outline, text and body. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ButtonStartSettings", menuName = "AA/ButtonStartSettings")]
    public class ButtonStartSettings : SOSingleton<ButtonStartSettings>
    {
        public Color buttonStartOulineColor = Color.white;
        public Color buttonStartTextColor = Color.white;
        public Color buttonStartMainColor = Color.green;

        public override void INIT()
        {
            _instance = this;
        }
    }
}
