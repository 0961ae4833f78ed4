// Stand-in for DOTween's UI shortcuts (DOTweenModuleUI): fades of a CanvasGroup.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration) =>
            Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
    }
}
