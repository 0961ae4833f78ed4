/*
 * The spin of the prize wheel: the whole turns before it lands, how long it lasts, and the curve
 * (0..1 over time) that eases the cursor from its start to its end angle.
 */
using UnityEngine;

namespace TalraTia.Tech.Common
{
    [CreateAssetMenu(fileName = "WheelOfFortuneSequence", menuName = "TalraTia/RV module/Wheel sequence")]
    public class WheelOfFortuneSequenceData : ScriptableObject
    {
        public int rotation = 5;
        public float duration = 4f;
        public AnimationCurve curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    }
}
