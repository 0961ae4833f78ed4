/*
 * Look of the star panel: whether it shows once play has started, whether stars begin full, its
 * scale, and a sprite and tint for empty and full stars.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "StarPanelSettings", menuName = "AA/StarPanelSettings")]
    public class StarPanelSettings : SOSingleton<StarPanelSettings>
    {
        public GlobalBool showWhenGameHasStarted;
        public bool fullAtStart;
        public GlobalVector3 scale;
        public Sprite imageStarEmpty;
        public Color starEmptyColor = Color.white;
        public Sprite imageStarFull;
        public Color starFullColor = Color.yellow;
        
        public override void INIT()
        {
            _instance = this;
        }
    }
}
