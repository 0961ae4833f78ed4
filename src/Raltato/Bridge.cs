/*
 * Builds a plank bridge at Awake from a row of prefab planks, centred under objectsParent and
 * chained by hinge joints, with the ends pinned to bridgeBegin and bridgeEnd. Build caches every
 * child joint in joints and jointsCount for OnFixedUpdate, which an outside caller drives with a
 * started flag. Every tenth frame it passes connected bodies' velocities through SUtil.born. When
 * a joint's x force exceeds 1000 it zeroes those velocities, and on the 27th such pass it rebuilds
 * the bridge.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Raltato {
    public class Bridge : MonoBehaviour {

        [Header("Settings")]
        public int length;
        [Tooltip("> 1")] public float spaceBetweenPlanks = 1.125f;
        [Tooltip("Mass for each bridge plank, changes bridge flexibility")]
        public float plankMass = 0.2f;

        [Space]
        public BridgePlank prefab;
        public Transform objectsParent;
        public Transform bridgeBegin;
        public Transform bridgeEnd;

        public List<Material> materials;

        private bool firstCheckInForLoop = true;

        public List<Joint> joints;
        public int jointsCount;

        private int countCata;

        void Awake()
        {
            Build();
        }

        public void Build()
        {
            Clear();
            BridgePlank g;
            Rigidbody rb = null;

            int matCount = materials.Count;
            for (int i = 0; i < length; i++) {
                g = Instantiate(prefab, objectsParent);
                // Centres the row on the parent. With scale.x 1, spacing 1.125 and length 5, plank
                // i sits at 1.125·i − 2.25, giving −2.25, −1.125, 0, 1.125 and 2.25.
                g.transform.localPosition = Vector3.right * (prefab.transform.localScale.x * spaceBetweenPlanks * i) + Vector3.left * (prefab.transform.localScale.x * spaceBetweenPlanks * (length - 1)) / 2;
                HingeJoint joint = g.joint;
                // Each plank hinges to the previous plank's body, and the first plank's joint is
                // then repointed at bridgeBegin.
                joint.connectedBody = rb;
                joint.axis = Vector3.right;
                joint.anchor = Vector3.zero;
                if (i == 0) {
                    bridgeBegin.position = g.transform.position;
                    joint.connectedBody = bridgeBegin.GetComponent < Rigidbody > ();
                }
                // The last plank gets a second HingeJoint to bridgeEnd so both ends are anchored;
                // with length 1 the single plank takes both anchors.
                if (i == length - 1){
                    bridgeEnd.position = g.transform.position;
                    joint = g.gameObject.AddComponent < HingeJoint > ();
                    joint.axis = Vector3.right;
                    joint.anchor = Vector3.zero;
                    joint.connectedBody = bridgeEnd.GetComponent < Rigidbody > ();
                }
                // Materials cycle by index, so an empty materials list makes the integer modulo
                // throw.
                g.meshRenderer.material = materials [i % matCount];
                rb = g.rigidBody;
                rb.mass = plankMass;
            }

            joints = GetComponentsInChildren < Joint > ().ToList();
            jointsCount = joints.Count;
        }

        public void Clear()
        {
            int i = 0;
            GameObject[] allGO = new GameObject[objectsParent.childCount];
            foreach(Transform go in objectsParent) {
                allGO [i] = go.gameObject;
                i++;
            }
            foreach(GameObject go in allGO) {
                go.SetActive(false);
                Destroy(go.gameObject);
            }
        }

        public void OnFixedUpdate(bool _isStarted)
        {
            if (!_isStarted) {
                return;
            }
            // Skips all work except on frames whose frameCount is a multiple of 10.
            if (Time.frameCount % 10 != 0) {
                return;
            }

            firstCheckInForLoop = true;

            for (int i = 0; i < jointsCount; i++) {

                // A break rather than a continue, so the first missing joint or body ends this
                // loop for every later joint.
                if (!joints[i] || !joints[i].connectedBody) {
                    break;
                }

                joints[i].connectedBody.velocity = SUtil.born(joints[i].connectedBody.velocity, 150);
                joints[i].connectedBody.angularVelocity = SUtil.born(joints[i].connectedBody.angularVelocity, 150);

            }
            for (int i = 0; i < jointsCount; i++) {

                if (!joints[i] || !joints[i].connectedBody) {
                    break;
                }

                if (Mathf.Abs(joints[i].currentForce.x) > 1000) {
                    // countCata is never reset except here, so spikes count across passes rather
                    // than consecutively: passes 1–26 raise it to 26, and the 27th spiking pass
                    // rebuilds.
                    if(countCata > 25) {
                        countCata = 0;
                        Clear();
                        Build();
                        // Returns because joints now refers to planks that are being destroyed.
                        return;
                    }
                    else if(firstCheckInForLoop) {
                        // This flag limits the counter to one increment per pass, however many
                        // joints spike in it.
                        firstCheckInForLoop = false;
                        countCata++;
                    }
                    joints[i].connectedBody.velocity = SUtil.born(joints[i].connectedBody.velocity, 0);
                    joints[i].connectedBody.angularVelocity = SUtil.born(joints[i].connectedBody.angularVelocity, 0);
                }
            }
        }

    }
}
