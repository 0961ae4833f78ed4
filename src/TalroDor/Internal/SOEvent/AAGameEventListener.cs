/*
 * A scene component that joins a parameterless event asset while enabled and leaves it when
 * disabled. When the event is raised, it invokes the UnityEvent set up in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventListener : IAAGameEventListener
    {
        [SerializeField]
        protected AAGameEvent soGameEvent;

        [SerializeField]
        protected UnityEvent response;

        /// <summary>
        /// soGameEvent must be assigned before the component is enabled.
        /// </summary>
        void OnEnable()
        {
            soGameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            soGameEvent.UnregisterListener(this);
        }

        public void OnEventRaised()
        {
            response.Invoke();
        }
    }
}
