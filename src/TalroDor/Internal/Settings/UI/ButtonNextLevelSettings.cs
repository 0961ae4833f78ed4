/*
 * Colours for the next-level button's outline, text and body. They are read through the instance,
 * which exists only after INIT, and default to white, white and magenta.
 */
using System.Runtime.CompilerServices;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ButtonNextLevelSettings", menuName = "AA/ButtonNextLevelSettings")]
    public class ButtonNextLevelSettings : SOSingleton<ButtonNextLevelSettings>
    {
        public Color buttonNextLevelOulineColor = Color.white;
        public Color buttonNextLevelTextColor = Color.white;
        public Color buttonNextLevelMainColor = Color.magenta;
        
        public override void INIT()
        {
            _instance = this;
        }

    }
}
