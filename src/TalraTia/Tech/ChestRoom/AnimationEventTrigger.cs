/*
 * Invokes the Inspector-assigned triggeredEvent when an animation event calls AnimationTriggered.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalraTia.Tech.ChestRoom
{
    public class AnimationEventTrigger : MonoBehaviour
    {
        public UnityEvent triggeredEvent;

        public void AnimationTriggered()
        {
            triggeredEvent.Invoke();
        }
    }
}
