// Stand-in for DOTween's Transform shortcuts the drawing and the legs use (DOScale, DOLocalRotate,
// DOLocalMoveY): each tweens the transform's local value. (Issue 5's copy of what the toolkit work
// also declares; dropped when the two are merged.)
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration);
    }
}
