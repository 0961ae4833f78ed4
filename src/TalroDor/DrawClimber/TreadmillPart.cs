using UnityEngine;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// One piece of a Treadmill. Its Rigidbody is moved along its Catmull-Rom segment, from v1
    /// (startPos) to v2 (endPos), bent by the neighbours v0 and v3 when there are some; the pieces
    /// hand their segments on to each other (CopyPart) as the belt turns. A racer that touches a
    /// piece gets the belt's speed, scaled by velocityRatio, fading over velocityDuration.
    /// </summary>
    public class TreadmillPart : MonoBehaviour
    {
        public Rigidbody rigidbody;
        public Vector3 startPos, endPos, prefabScale;
        public Quaternion prefabRotation;

        Treadmill owner;
        float velocityRatio, velocityDuration;
        Vector3 before, after;

        public void Init(Treadmill owner, float velocityRatio, float velocityDuration, Vector3? v0, Vector3 v1, Vector3 v2, Vector3? v3, Vector3 prefabScale, Quaternion prefabRotation)
        {
            this.owner = owner;
            this.velocityRatio = velocityRatio;
            this.velocityDuration = velocityDuration;
            this.prefabScale = prefabScale;
            this.prefabRotation = prefabRotation;
            startPos = v1;
            endPos = v2;
            before = v0 ?? v1 - (v2 - v1);
            after = v3 ?? v2 + (v2 - v1);

            if (rigidbody == null)
            {
                rigidbody = GetComponent<Rigidbody>();
                if (rigidbody == null)
                    rigidbody = gameObject.AddComponent<Rigidbody>();
            }
            rigidbody.isKinematic = true;
        }

        public void CopyPart(TreadmillPart other)
        {
            startPos = other.startPos;
            endPos = other.endPos;
            before = other.before;
            after = other.after;
        }

        public Vector3 GetCurvePosition(float t)
        {
            return 0.5f * (2f * startPos + (endPos - before) * t
                + (2f * before - 5f * startPos + 4f * endPos - after) * (t * t)
                + (3f * startPos - before - 3f * endPos + after) * (t * t * t));
        }

        public Vector3 GetTangent(float t)
        {
            return 0.5f * ((endPos - before)
                + (2f * before - 5f * startPos + 4f * endPos - after) * (2f * t)
                + (3f * startPos - before - 3f * endPos + after) * (3f * t * t));
        }

        void OnCollisionEnter(Collision collision)
        {
            if (velocityRatio == 0f || owner == null)
                return;
            PlayerBase rider = collision.collider.GetComponentInParent<PlayerBase>();
            if (rider != null)
                rider.TweenVelocity((endPos - startPos) * owner.AnimationSpeed * velocityRatio, velocityDuration);
        }
    }
}
