// Stand-in for DOTween's DOScaleZ shortcut (the drawing plane folding away): tweens the
// transform's local z scale.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<float> DOScaleZ(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.z, z => target.localScale = new Vector3(target.localScale.x, target.localScale.y, z), endValue, duration);
    }
}
