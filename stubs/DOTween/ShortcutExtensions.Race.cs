// Stand-in for the DOTween shortcuts the level, race and end-game files use (local move, paths,
// camera field of view) and the debug settings: the values are really tweened on the frame loop; the settings are kept.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        public static TweenerCore<float> DOFieldOfView(this Camera target, float endValue, float duration) =>
            Float(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);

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

    public static partial class DOTween
    {
        public static bool debugMode, debugStoreTargetId, showUnityEditorReport;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
    }
}
