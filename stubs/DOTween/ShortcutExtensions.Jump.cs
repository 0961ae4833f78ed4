// Stand-in for DOTween's DOJump on Transform: the position moves to the end while rising and falling
// numJumps times by jumpPower, on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            float progress = 0f;
            var tween = DOTween.To(() => progress, v =>
            {
                progress = v;
                target.position = Vector3.Lerp(start, endValue, v) + Vector3.up * (jumpPower * Mathf.Abs(Mathf.Sin(v * Mathf.PI * numJumps)));
            }, 1f, duration).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(tween);
        }
    }
}
