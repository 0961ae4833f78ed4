/*
 * Data holder exposing a rope segment's hinge joint and rigidbody.
 */
using UnityEngine;

public class RopePart : MonoBehaviour
{
    public HingeJoint joint;
    public Rigidbody rigidBody;
}
