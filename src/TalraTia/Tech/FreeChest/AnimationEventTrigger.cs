/*
 * Lets an animation clip call methods by name and reach listeners assigned in the Inspector, with
 * one UnityEvent each for completion and for the entry, idle and open haptic moments.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalraTia.Tech.FreeChest
{
    public class AnimationEventTrigger : MonoBehaviour
    {
        public UnityEvent animationCompleteEvent;
        public UnityEvent entryHapticEvent;
        public UnityEvent idleHapticEvent;
        public UnityEvent openHapticEvent;

        public void AnimationTriggered()
        {
            animationCompleteEvent.Invoke();
        }

        public void EntryHapticTriggered()
        {
            entryHapticEvent.Invoke();
        }

        public void IdleHapticTriggered()
        {
            idleHapticEvent.Invoke();
        }

        public void OpenHapticTriggered()
        {
            openHapticEvent.Invoke();
        }
    }
}
