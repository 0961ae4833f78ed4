/*
 * Relays a bool game event to inspector-wired handlers: registered with soGameEvent while enabled,
 * and each raised value is forwarded to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerBool : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventBool soGameEvent;

        [SerializeField]
        protected UnityEvent<bool> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(bool b)
        {
            response.Invoke(b);
        }
    }
}
