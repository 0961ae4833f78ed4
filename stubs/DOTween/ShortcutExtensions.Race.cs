// Stand-in for the DOTween shortcuts the level, race and end-game files use (move on one axis,
// local move, rotate, paths, camera field of view, text scale, virtual floats) and the debug
// settings: the values are really tweened on the frame loop; the settings are kept.
using System;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v,
                new Vector3(target.position.x, endValue, target.position.z), duration);
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static TweenerCore<Vector3> DOScaleY(this Transform target, float endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v,
                new Vector3(target.localScale.x, endValue, target.localScale.z), duration);
        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        public static TweenerCore<float> DOFieldOfView(this Camera target, float endValue, float duration) =>
            Float(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
        public static TweenerCore<Vector3> DOScale(this TMP_Text target, float endValue, float duration) =>
            target.transform.DOScale(endValue, duration);

        /// <summary>Moves through the points one after the other, in equal parts of the duration.</summary>
        public static TweenerCore<float> DOPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3 start = target.position;
            float at = 0f;
            return Float(target, () => at, v =>
            {
                at = v;
                float f = v * path.Length;
                int i = Mathf.Min((int)f, path.Length - 1);
                target.position = Vector3.Lerp(i == 0 ? start : path[i - 1], path[i], Mathf.Clamp01(f - i));
            }, 1f, duration);
        }
    }

    public static partial class DOVirtual
    {
        public static TweenerCore<float> Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            float value = from;
            return DOTween.To(() => value, v => { value = v; onVirtualUpdate(v); }, to, duration);
        }
    }

    public static partial class DOTween
    {
        public static bool debugMode, debugStoreTargetId, showUnityEditorReport;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
    }
}
