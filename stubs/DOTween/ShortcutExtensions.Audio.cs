// Stand-in for DOTween's audio shortcut: DOFade tweens an AudioSource's volume on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<float> DOFade(this AudioSource target, float endValue, float duration) =>
            Float(target, () => target.volume, v => target.volume = v, endValue, duration);
    }
}
