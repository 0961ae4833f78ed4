// Stand-in for the DOTween shortcuts of the AlleRen hub: a world z move, an audio source's fade.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, new Vector3(target.position.x, target.position.y, endValue), duration);
        public static TweenerCore<float> DOFade(this AudioSource target, float endValue, float duration) =>
            Float(target, () => target.volume, v => target.volume = v, endValue, duration);
    }
}
