/*
 * Relays a Vector3 game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and each raised vector is forwarded to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerVector3 : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventVector3 soGameEvent;

        [SerializeField]
        protected UnityEvent<Vector3> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(Vector3 b)
        {
            response.Invoke(b);
        }
    }
}
