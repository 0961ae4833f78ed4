/*
 * Relays a two-int game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and both values reach response in order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerIntInt : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventIntInt soGameEvent;

        [SerializeField]
        protected UnityEvent<int, int> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int k, int l)
        {
            response.Invoke(k, l);
        }
    }
}
