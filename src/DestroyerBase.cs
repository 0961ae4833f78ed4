/*
 * Trigger volume that deactivates what enters it. A level portion's end marker disables the whole
 * LevelPortion; anything else disables the collider's rigidbody object, or the collider's own
 * object when there is no rigidbody.
 */
using TalroDor.Internal;
using TalroDor.DrawClimber;
using UnityEngine;

public class DestroyerBase : AAMonoBehaviour
{
    private int PORTION_END_POSITION;
    
    private void Start()
    {
        // The layer index is looked up once. NameToLayer returns -1 for an unknown name, and no
        // object's layer equals that.
        PORTION_END_POSITION = LayerMask.NameToLayer("PORTION_END_POSITION");
    }
    
    internal virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == PORTION_END_POSITION)
        {
            // A marker-layer collider with no LevelPortion above it falls through to the generic
            // disabling below.
            LevelPortion levelPortion = other.GetComponentInParent<LevelPortion>();

            if (levelPortion)
            {
                levelPortion.gameObject.SetActive(false);
                return;
            }
        }

        // make sure to only disable when its a parent player object or wall
        if (other.attachedRigidbody)
        {
            other.attachedRigidbody.gameObject.SetActive(false);
            return;
        }
        other.gameObject.SetActive(false);
    }
}
