/*
 * Options for the progress bar with an icon: texts, stars and their thresholds, icon scaling and
 * the bar's colours and sprite. INIT registers the instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings.UI
{
    [CreateAssetMenu(fileName = "ProgressBarIconSettings", menuName = "AA/ProgressBarIconSettings")]
    public class ProgressBarIconSettings : SOSingleton<ProgressBarIconSettings>
    {
        public bool showTextProgression;
        public bool useStars;
        public bool weLoseStars;
        public bool scaleIcon;
        public bool showIcon = true;
        public float stars1Value = 0.33f;
        public float stars2Value = 0.66f;
        public float stars3Value = 1f;
        public Color colorBarIconOutline = Color.white;
        public Color colorBarIconBack = Color.black;
        public Color colorBarIconSpriteColor = Color.white;
        public Color colorBarIconMain = Color.white;
        public Sprite spriteBarIcon;

        public override void INIT()
        {
            _instance = this;
        }
    }
}
