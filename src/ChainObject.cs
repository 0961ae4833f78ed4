/*
 * BuildObject turns its object into a spring-linked chain link. It reuses or adds a Rigidbody and
 * a SpringJoint, then ties the joint to connectedRb with the given mass, spring and damper and no
 * gravity.
 */
using UnityEngine;


public class ChainObject : MonoBehaviour
{
    public void BuildObject(Rigidbody connectedRb, float mass, float spring, float damper)
    {
        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        if (!rb)
            rb = gameObject.AddComponent<Rigidbody>();

        // Only Y translation stays free: X and Z position and all rotation are frozen.
        rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        rb.mass = mass;
        rb.useGravity = false;

        SpringJoint sj = gameObject.GetComponent<SpringJoint>();
        if (!sj)
            sj = gameObject.AddComponent<SpringJoint>();

        sj.connectedBody = connectedRb;
        sj.anchor = Vector3.zero;
        sj.spring = spring;
        sj.damper = damper;
    }
}
