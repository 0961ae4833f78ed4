/*
 * Relays a GameObject game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and each raised object is forwarded to response.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerGameObject : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventGameObject soGameEvent;

        [SerializeField]
        protected UnityEvent<GameObject> response;

        void OnEnable()
        {
            // soGameEvent must be assigned; OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(GameObject b)
        {
            response.Invoke(b);
        }
    }
}
