/*
 * Sets and reads the top and bottom colours of a GradientEffect shown behind a canvas.
 */
using Gamestrap;
using UnityEngine;
namespace TalroDor.Internal
{
    public class CanvasBackground : AAMonoBehaviour
    {
        public GradientEffect gradientEffect;
        public CanvasGroup canvasGroup;
        /// <summary>
        /// The effect's object is switched off before the writes and back on after, so its
        /// components get OnEnable with both new colours already set.
        /// </summary>
        public void SetColor(Color top, Color bottom)
        {
            gradientEffect.gameObject.SetActive(false);
            gradientEffect.top = top;
            gradientEffect.bottom = bottom;
            gradientEffect.gameObject.SetActive(true);
        }
        public Color GetColor(int color = 0)
        {
            gradientEffect.gameObject.SetActive(false);
            gradientEffect.gameObject.SetActive(true);
            // Only 0 returns top; any other value, 1 or -1 alike, returns bottom.
            if (color == 0)
            {
                return gradientEffect.top;
            }
            return gradientEffect.bottom;
        }
    }
}
