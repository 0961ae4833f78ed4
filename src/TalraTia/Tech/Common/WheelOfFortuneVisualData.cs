/*
 * The look of the prize wheel: the slice colours (cycled by slice index), how far the slices,
 * their icons and their labels sit from the centre, and the wheel's width in pixels.
 */
using UnityEngine;

namespace TalraTia.Tech.Common
{
    [CreateAssetMenu(fileName = "WheelOfFortuneVisual", menuName = "TalraTia/RV module/Wheel visual")]
    public class WheelOfFortuneVisualData : ScriptableObject
    {
        public Color[] sliceColor = { Color.white };
        public float sliceOffset;
        public float sliceIconsOffset;
        public float sliceTextsOffset;
        public float sizeInPixel = 512f;
    }
}
