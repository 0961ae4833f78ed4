using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent{
    /// <summary>
    /// A generic listener that subscribes to the event's Action while enabled and forwards each
    /// value to its own UnityEvent; OnDisable removes the same handler that OnEnable added.
    /// </summary>
    public class AAGameEventListenerT<T,EventT,ActionT> : IAAGameEventListener where EventT : AAGameEventT<T> where ActionT : UnityEvent<T> {
        public EventT gameEvent;
        public ActionT Action;
        void OnEnable() {
            gameEvent.Action += ActionCalled;
        }

        void OnDisable() {
            gameEvent.Action -= ActionCalled;
        }

        void ActionCalled(T value) {
            Action.Invoke(value);
        }
    }
}
