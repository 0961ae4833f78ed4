/*
 * Options for the plain progress bar: whether to animate it with DOTween, plus the circle and
 * outline colours. INIT registers the instance.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ProgressBarSettings", menuName = "AA/ProgressBarSettings")]
    public class ProgressBarSettings : SOSingleton<ProgressBarSettings>
    {
        public bool useDotweenToAnimProgressionBar;
        public Color colorCircle;
        public Color colorCircleOutline;
        
        public override void INIT()
        {
            _instance = this;
        }

    }          
}
