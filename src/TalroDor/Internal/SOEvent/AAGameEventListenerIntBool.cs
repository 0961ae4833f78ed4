/*
 * Relays an int-and-bool game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and both values reach response in order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerIntBool : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventIntBool soGameEvent;

        [SerializeField]
        protected UnityEvent<int, bool> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int k, bool b)
        {
            response.Invoke(k, b);
        }
    }
}
