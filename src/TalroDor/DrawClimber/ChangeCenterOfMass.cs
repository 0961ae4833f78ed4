/*
 * Once in Awake, and only when both references are set, moves the rigidbody's center of mass to
 * the marker transform's local position.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class ChangeCenterOfMass : MonoBehaviour {
        public Transform newCenterOfMass;
        public Rigidbody rigidbody;

        void Awake()
        {
            if (newCenterOfMass && rigidbody)
            {

                rigidbody.centerOfMass = newCenterOfMass.localPosition;
            }

        }
    }
}
