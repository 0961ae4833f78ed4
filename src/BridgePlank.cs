/*
 * Data holder exposing a plank's hinge joint, renderer and rigidbody.
 */
using UnityEngine;

public class BridgePlank : MonoBehaviour
{
    public HingeJoint joint;
    public Renderer meshRenderer;
    public Rigidbody rigidBody;
}
