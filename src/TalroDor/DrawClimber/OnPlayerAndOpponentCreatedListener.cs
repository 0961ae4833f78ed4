/*
 * Listener component that registers with its event while enabled and forwards each raise, player
 * then opponent, to a serialized UnityEvent.
 */
using TalroDor.Internal.SOEvent;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.DrawClimber
{
    /// <summary>
    /// A concrete subclass is needed for Unity to serialize and show a two-argument UnityEvent in
    /// the Inspector.
    /// </summary>
    [Serializable]
    public class UnityEventTransformTransform: UnityEvent<Transform,Transform>{}
    public class OnPlayerAndOpponentCreatedListener : IAAGameEventListener
    {
        [SerializeField]
        private protected OnPlayerAndOpponentCreated gameEvent;
        [SerializeField]
        private protected UnityEventTransformTransform Action;

        void OnEnable()
        {
            gameEvent.RegisterListener(this);
        }

        void OnDisable()
        {
            gameEvent.UnregisterListener(this);
        }

        public void OnEventRaised(Transform player, Transform opponent)
        {
            Action.Invoke(player,opponent);
        }    
    }
}
