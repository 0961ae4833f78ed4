using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>A point of a spline: where it is, where the curve goes and which way is up.</summary>
    public class CurveSample
    {
        public Vector3 location;
        public Vector3 tangent;
        public Vector3 up;
        public float distanceInCurve;
        public float timeInCurve;

        public CurveSample(Vector3 location, Vector3 tangent, Vector3 up, float distanceInCurve, float timeInCurve)
        {
            this.location = location;
            this.tangent = tangent;
            this.up = up;
            this.distanceInCurve = distanceInCurve;
            this.timeInCurve = timeInCurve;
        }

        /// <summary>Maps x to the tangent, y to the up (made square to it) and z to their cross.</summary>
        public Vector3 Bend(Vector3 local)
        {
            Vector3 t = tangent.sqrMagnitude > 0f ? tangent.normalized : Vector3.right;
            Vector3 u = Vector3.ProjectOnPlane(up, t);
            u = u.sqrMagnitude > 1e-8f ? u.normalized : Vector3.ProjectOnPlane(Vector3.forward, t).normalized;
            return location + t * local.x + u * local.y + Vector3.Cross(t, u) * local.z;
        }
    }
}
