// Stand-in for DOTween's ease functions (the usual Penner equations).
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        const float Pi = (float)Math.PI, S = 1.70158f;
        static float Sin(double v) => (float)Math.Sin(v);
        static float Cos(double v) => (float)Math.Cos(v);
        static float Pow(double a, double b) => (float)Math.Pow(a, b);
        static float Sqrt(double v) => (float)Math.Sqrt(v);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: case Ease.Unset: return t;
                case Ease.InSine: return 1f - Cos(t * Pi / 2f);
                case Ease.OutSine: return Sin(t * Pi / 2f);
                case Ease.InOutSine: return -(Cos(Pi * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Pow(-2f * t + 2f, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * Pow(t, 5) : 1f - Pow(-2f * t + 2f, 5) / 2f;
                case Ease.InExpo: return t == 0f ? 0f : Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1f ? 1f : 1f - Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0f || t == 1f ? t : t < 0.5f ? Pow(2, 20 * t - 10) / 2f : (2f - Pow(2, -20 * t + 10)) / 2f;
                case Ease.InCirc: return 1f - Sqrt(1 - t * t);
                case Ease.OutCirc: return Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1f - Sqrt(1 - 4 * t * t)) / 2f : (Sqrt(1 - Pow(-2 * t + 2, 2)) + 1f) / 2f;
                case Ease.InBack: return (S + 1f) * t * t * t - S * t * t;
                case Ease.OutBack: return 1f + (S + 1f) * Pow(t - 1, 3) + S * Pow(t - 1, 2);
                case Ease.InOutBack:
                {
                    float c = S * 1.525f;
                    return t < 0.5f ? Pow(2 * t, 2) * ((c + 1) * 2 * t - c) / 2f : (Pow(2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2f;
                }
                case Ease.InElastic: return t == 0f || t == 1f ? t : -Pow(2, 10 * t - 10) * Sin((t * 10 - 10.75) * (2 * Pi / 3));
                case Ease.OutElastic: return t == 0f || t == 1f ? t : Pow(2, -10 * t) * Sin((t * 10 - 0.75) * (2 * Pi / 3)) + 1f;
                case Ease.InOutElastic:
                    return t == 0f || t == 1f ? t : t < 0.5f ? -(Pow(2, 20 * t - 10) * Sin((20 * t - 11.125) * (2 * Pi / 4.5))) / 2f
                        : Pow(2, -20 * t + 10) * Sin((20 * t - 11.125) * (2 * Pi / 4.5)) / 2f + 1f;
                case Ease.InBounce: return 1f - Evaluate(Ease.OutBounce, 1f - t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                case Ease.InOutBounce: return t < 0.5f ? (1f - Evaluate(Ease.OutBounce, 1f - 2f * t)) / 2f : (1f + Evaluate(Ease.OutBounce, 2f * t - 1f)) / 2f;
                // Flash, InFlash, OutFlash and InOutFlash land here and run linear, unlike
                // DOTween's flash eases, which oscillate.
                default: return t;
            }
        }
    }
}
