// Stand-in for DOTween's shortcuts that the key bank and the reward animator call: a move along z
// and a RectTransform's anchored position, tweened on the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, new Vector3(target.position.x, target.position.y, endValue), duration);
        public static TweenerCore<Vector3> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
    }
}
