using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// A three-argument listener for the event's Action. While enabled, it relays each call's three
    /// values, in order, to its serialized UnityEvent; disabling removes the same handler that
    /// enabling added.
    /// </summary>
    public class AAGameEventListenerT0T1T2<T0,T1,T2,EventT,ActionT> : IAAGameEventListener where EventT : AAGameEventT0T1T2<T0,T1,T2> where ActionT : UnityEvent<T0,T1,T2>
    {
        [SerializeField]
        EventT gameEvent;
        [SerializeField]
        ActionT Action;
        void OnEnable() {
            gameEvent.Action += ActionCalled;
        }

        void OnDisable() {
            gameEvent.Action -= ActionCalled;
        }

        void ActionCalled(T0 t0, T1 t1, T2 t2) {
            Action.Invoke(t0, t1, t2);
        }
    }
}
