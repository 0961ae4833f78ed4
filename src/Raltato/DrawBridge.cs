/*
 * Derives physics from two values when edited: mass = resistance, spring = 100·resistance/bounce,
 * damper = 0.5·resistance. For example, resistance 2 and bounce 4 give a spring of 50.
 */
using UnityEngine;

namespace Raltato {
    public class DrawBridge : MonoBehaviour {

        public float resistance = 1;
        public float bounce = 1;

        [Space]
        public Rigidbody rigidBody;
        public SpringJoint springJnt;

        void OnValidate(){
			if(rigidBody) rigidBody.mass = resistance;

            if(springJnt) {
                springJnt.spring = 100 * resistance / bounce;
                springJnt.damper = 0.5f * resistance;
            }
        }
    }
}
