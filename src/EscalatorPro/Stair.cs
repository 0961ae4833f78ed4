/*
 * Holds one step's rigidbody, renderer, collider, linked step and start and target positions, and
 * on Start looks up the EscalatorPro component on its parent.
 */
using UnityEngine;

namespace EscalatorPro {
    public class Stair : MonoBehaviour {

        public Rigidbody body;
        [HideInInspector] public Stair connectedStair;
        private EscalatorPro escalator;
        public MeshRenderer mesh;
        public Collider col;
        [HideInInspector] public Vector3 startPos;
        [HideInInspector] public Vector3 targetPos;

        void Start()
        {
            escalator = transform.parent.GetComponent<EscalatorPro>();
        }
    }
}
