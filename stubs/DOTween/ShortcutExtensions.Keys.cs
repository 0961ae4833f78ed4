// Stand-in for DOTween's shortcut that the level key's fly-out calls: a move along the world z
// axis, tweened on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, new Vector3(target.position.x, target.position.y, endValue), duration);
    }
}
