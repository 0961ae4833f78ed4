// Stand-in for PathologicalGames' constraint scripts (camera follow and look-at): each late
// update the object eases towards its target's position, or turns to face it.
namespace PathologicalGames
{
    public partial class SmoothTransformConstraint : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform target;
        public float positionSpeed = 0.1f;

        void LateUpdate()
        {
            if (target == null) return;
            var t = ((UnityEngine.Component)this).transform;
            t.position = UnityEngine.Vector3.Lerp(t.position, target.position, positionSpeed);
        }
    }

    public partial class SmoothLookAtConstraint : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Transform target;
        public float speed = 1f;
        public UnityEngine.Vector3 pointAxis = UnityEngine.Vector3.forward;
        public UnityEngine.Vector3 upAxis = UnityEngine.Vector3.up;

        void LateUpdate()
        {
            if (target == null) return;
            var t = ((UnityEngine.Component)this).transform;
            var look = UnityEngine.Quaternion.LookRotation(target.position - t.position, upAxis);
            t.rotation = UnityEngine.Quaternion.Slerp(t.rotation, look, UnityEngine.Mathf.Clamp01(speed * UnityEngine.Time.deltaTime));
        }
    }
}
