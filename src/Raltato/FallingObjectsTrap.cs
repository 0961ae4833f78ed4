/*
 * Activate makes every listed door body non-kinematic, so gravity and collisions move them.
 */
using UnityEngine;

namespace Raltato
{
    public class FallingObjectsTrap : MonoBehaviour
    {
        public Rigidbody[] doorRigidBodies;

        public void Activate()
        {
            foreach (Rigidbody rb in doorRigidBodies)
                rb.isKinematic = false;
        }
    }
}
