/*
 * Relays a string game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and each raised string is forwarded to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerString : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventString soGameEvent;

        [SerializeField]
        protected UnityEvent<string> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(string b)
        {
            response.Invoke(b);
        }
    }
}
