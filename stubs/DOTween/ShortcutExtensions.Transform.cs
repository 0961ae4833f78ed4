// Stand-in for DOTween's shortcuts on Transform (move, scale, rotate),
// tweening the real values on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration);
        public static TweenerCore<Vector3> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            var t = Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(target.localPosition.x, endValue, target.localPosition.z), duration);
            t.add = (a, b) => new Vector3(a.x, a.y + b.y, a.z); // relative: the y axis only
            return t;
        }
        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, Vector3.one * endValue, duration);
    }
}

namespace DG.Tweening
{
    // Stand-in for DOVirtual: a delayed call on the tween loop.
    public static partial class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.DelayedCall(delay, callback, ignoreTimeScale);
    }
}

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        // Tweens the local Euler angles, so FastBeyond360 turns go past 360.
        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
    }
}
