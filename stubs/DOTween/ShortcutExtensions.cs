// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOColor...): each one tweens the
// named property of its target through the generic tweener.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        internal static Color LerpColor(Color a, Color b, float t) =>
            new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        internal static TweenerCore<float> Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            var t = DOTween.To(() => get(), v => set(v), end, duration); t.target = target; return t;
        }
        internal static TweenerCore<Vector3> Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            var t = DOTween.To(() => get(), v => set(v), end, duration); t.target = target; return t;
        }
        internal static TweenerCore<Color> Colour(object target, Func<Color> get, Action<Color> set, Color end, float duration)
        {
            var t = DOTween.To(() => get(), v => set(v), end, duration); t.target = target; return t;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static TweenerCore<Color> DOColor(this Material target, Color endValue, float duration) =>
            Colour(target, () => target.color, c => target.color = c, endValue, duration);
    }
}
