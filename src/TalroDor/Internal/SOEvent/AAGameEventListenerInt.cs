/*
 * Relays an int game event to inspector-wired handlers: registered with soGameEvent while enabled,
 * and each raised value goes to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerInt : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventInt soGameEvent;

        [SerializeField]
        protected UnityEvent<int> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(int j)
        {
            response.Invoke(j);
        }
    }
}
