/*
 * Activates the trap once, on the first collision from a layer in triggerLayer; if no trap is
 * assigned, one is looked up in the parents.
 */
using UnityEngine;

namespace Raltato
{
    public class FallingObjectsActivator : MonoBehaviour
    {
        public FallingObjectsTrap trap;
        public LayerMask triggerLayer;

        private bool _activated;

        private void Awake()
        {
            if (trap == null)
                trap = transform.GetComponentInParent<FallingObjectsTrap>();
        }
        private void OnCollisionEnter(Collision other)
        {
            if (_activated)
                return;
            // OR-ing the layer's bit leaves the mask unchanged only when that bit is already set;
            // layer 3, for example, is bit 8.
            if (triggerLayer == (triggerLayer | (1 << other.collider.gameObject.layer)))
            {
                _activated = true;
                trap.Activate();
            }
        }
    }
}
