/*
 * Relays a list-of-Vector3 game event to handlers wired in the inspector: while enabled it stays
 * registered with soGameEvent, and each raised list goes to response.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventLIstenerListVector3 : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEventListVector3 soGameEvent;

        [SerializeField]
        protected UnityEvent<List<Vector3>> response;

        void OnEnable()
        {
            // soGameEvent must be assigned, since OnEnable calls it without a null check.
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(List<Vector3> b)
        {
            response.Invoke(b);
        }
    }
}
