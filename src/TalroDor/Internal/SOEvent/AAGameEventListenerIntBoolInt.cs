/*
 * Relays an int, bool, int game event to inspector-wired handlers: registered while enabled, and
 * all three values reach response in the same order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerIntBoolInt : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventIntBoolInt soGameEvent;

        [SerializeField]
        protected UnityEvent<int, bool, int> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int j, bool b, int k)
        {
            response.Invoke(j, b, k);
        }
    }
}
