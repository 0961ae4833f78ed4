/*
 * Colours for the grid-style progress bar: start and regular circle fills and outlines, the back
 * of unlocked circles and the line behind them. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ProgressBarGridSettings", menuName = "AA/ProgressBarGridSettings")]
    public class ProgressBarGridSettings : SOSingleton<ProgressBarGridSettings>
    {
        public Color colorCircleStart = Color.green;
        public Color colorCircle;
        public Color colorCircleOutlineStart = Color.green;
        public Color colorCircleOutline;
        public Color colorCircleUnlockedBack = Color.white;
        public Color colorLineBackground = Color.gray;


        
        
        public override void INIT()
        {
            _instance = this;
            
        }

    }
}
