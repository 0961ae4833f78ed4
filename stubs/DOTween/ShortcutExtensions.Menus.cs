// Stand-in for DOTween's shortcuts that the menus call (DOTweenModuleUI, DOTween Pro's TMP module,
// Transform axes, DOVirtual.Float): each tweens the real value on the frame loop.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        /// <summary>
        /// The end colour keeps the RGB read here, so a colour change made during the fade is
        /// undone, whereas DOTween's DOFade changes alpha only.
        /// </summary>
        public static TweenerCore<Color> DOFade(this Graphic target, float endValue, float duration) =>
            Colour(target, () => target.color, c => target.color = c, new Color(target.color.r, target.color.g, target.color.b, endValue), duration);
        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration) =>
            Float(target, () => target.fillAmount, f => target.fillAmount = f, endValue, duration);
        public static TweenerCore<Vector3> DOScale(this TMP_Text target, float endValue, float duration) =>
            target.transform.DOScale(endValue, duration);
        public static TweenerCore<Vector3> DOScaleX(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, target.localScale.y, target.localScale.z), duration);
        public static TweenerCore<Vector3> DOScaleY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(target.localScale.x, endValue, target.localScale.z), duration);
        public static TweenerCore<Vector3> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, new Vector3(target.position.x, endValue, target.position.z), duration);
        public static TweenerCore<Vector3> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, target.localPosition.y, target.localPosition.z), duration);
        /// <summary>
        /// The mode is ignored and the angles are lerped directly, so 350 to 10 turns back 340
        /// degrees instead of DOTween's shortest 20.
        /// </summary>
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
    }

    public static partial class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v => { value = v; onVirtualUpdate(v); }, to, duration);
        }
    }
}

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        // Tweens a tween's own time scale (DOTween's DOTimeScale on a Tween).
        public static TweenerCore<float> DOTimeScale(this Tween target, float endValue, float duration) =>
            Float(target, () => target.timeScale, s => target.timeScale = s, endValue, duration);
    }
}
