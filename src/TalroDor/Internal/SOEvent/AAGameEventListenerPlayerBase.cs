/*
 * Relays a PlayerBase game event to inspector-wired handlers: registered with soGameEvent while
 * enabled, and each raised player is forwarded unchanged to response.
 */
using UnityEngine;
using UnityEngine.Events;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListenerPlayerBase : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventPlayerBase soGameEvent;

        [SerializeField]
        protected UnityEvent<PlayerBase> response;

        void OnEnable()
        {
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(PlayerBase b)
        {
            response.Invoke(b);
        }
    }
}
