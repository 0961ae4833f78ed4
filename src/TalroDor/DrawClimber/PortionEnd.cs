/*
 * Marks the end of a level portion. The first collider leaving its trigger disables this marker
 * and raises an event carrying the portion's GameObject for the destroy queue. SetMyPortion must
 * run first.
 */
using UnityEngine;
using TalroDor.Internal;
using TalroDor.Internal.SOEvent;

namespace TalroDor.DrawClimber
{
    public class PortionEnd : AAMonoBehaviour
    {
        [HideInInspector] public LevelPortion myPortion = null;

        [SerializeField] private Collider collider = null;

        [SerializeField] private AAGameEventGameObject addPortionToDestroyQueue = default;

        private bool isTriggered = false;
        public void SetMyPortion(LevelPortion myPortion)
        {
            this.myPortion = myPortion;
        }

        private void OnTriggerExit(Collider other)
        {
            // The flag, the disabled collider and the deactivated object each make sure the event
            // is raised only once.
            if (isTriggered) return;

            isTriggered = true;
            collider.enabled = false;
            addPortionToDestroyQueue.Raise(myPortion.gameObject);
            this.gameObject.SetActive(false);
        }
    }
}
