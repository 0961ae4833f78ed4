/*
 * Relays a float game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and each raised value is forwarded to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerFloat : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventFloat soGameEvent;

        [SerializeField]
        protected UnityEvent<float> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(float j)
        {
            response.Invoke(j);
        }
    }
}
