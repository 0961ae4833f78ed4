// Stand-in for DOTween's Transform shortcuts the drawing and the legs use (DOScale, DOScaleZ,
// DOLocalRotate, DOLocalMoveY): each tweens the transform's local value through the generic tweener.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static TweenerCore<float> DOScaleZ(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.z, z => target.localScale = new Vector3(target.localScale.x, target.localScale.y, z), endValue, duration);
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
    }
}
