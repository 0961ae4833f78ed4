/*
 * On Start, builds a hanging rope under ropeBase from length prefab parts stacked downward, each
 * hinged about z to the part above. The first part has no connected body, so it hinges to a fixed
 * point in the world. An optional tip weight is placed below the last part with mass ropeTipMass
 * and constrained to the xy plane. It is put on layer 16 together with its direct children and
 * hinged to the last part. Clear destroys everything under ropeBase, tip included.
 */
using UnityEngine;

namespace Raltato
{
    public class Rope : MonoBehaviour
    {
        public Transform ropeBase;

        public RopePart prefab;
        public GameObject ropeTip;

        public int length = 12;
        public float ropeTipMass = 10;

        private float _ropePartSizeY;

        private void Start()
        {
            Build();
        }

        public void Build()
        {
            Clear();
            // The part height comes from the prefab renderer's bounds and sets the vertical step
            // between parts.
            _ropePartSizeY = prefab.GetComponent<Renderer>().bounds.size.y;

            RopePart g = null;
            Rigidbody rb = null;
            for (int i = 0; i < length; i++)
            {
                g = Instantiate(prefab, ropeBase);
                // With ropeBase scale.y 1 and part height 0.5, parts sit 1.5, 2.0, 2.5 … below
                // ropeBase's local position.
                g.transform.localPosition = ropeBase.localPosition +
                                            Vector3.down * (ropeBase.localScale.y * 1.5f + _ropePartSizeY * i);
                HingeJoint joint = g.joint;
                joint.connectedBody = rb;
                joint.axis = Vector3.forward;
                joint.anchor = new Vector3 (0, (prefab.transform.localScale.y) / 2, 0);
                rb = g.rigidBody;
                // Each part weighs a tenth of the tip, so a tip of 10 gives parts of 1.
                rb.mass = ropeTipMass / 10;
            }

            // Without a tip, the rope ends at its last part.
            if (!ropeTip)
                return;
            GameObject g2 = Instantiate(ropeTip, ropeBase);
            Rigidbody rb2 = g2.GetComponent<Rigidbody>();
            if (!rb2)
                rb2 = g2.AddComponent<Rigidbody>();
            rb2.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX |
                              RigidbodyConstraints.FreezeRotationY;
            rb2.mass = ropeTipMass;
            // g is the last part built, so length 0 leaves it null and this line throws.
            g2.transform.localPosition = g.transform.localPosition + Vector3.down *
                ((ropeTip.transform.localScale.y) / 2 + g.transform.localScale.y / 2);
            g2.gameObject.layer = 16;
            // Only direct children are moved to layer 16; deeper descendants keep their layers.
            foreach (Transform t in g2.transform)
            {
                t.gameObject.layer = 16;
            }

            HingeJoint weightJoint = g.gameObject.AddComponent<HingeJoint>();
            weightJoint.axis = Vector3.forward;
            weightJoint.connectedBody = g2.GetComponent<Rigidbody>();
            weightJoint.enablePreprocessing = false;
        }

        public void Clear()
        {
            int i = 0;
            GameObject[] allGO = new GameObject[ropeBase.childCount];
            foreach (Transform go in ropeBase)
            {
                allGO[i] = (go).gameObject;
                i++;
            }
            foreach (GameObject go in allGO) {
                Destroy((go).gameObject);
            }
        }
    }
}
