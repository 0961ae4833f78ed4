/*
 * Game event that passes the player and opponent transforms to each registered listener, last to
 * first.
 */
using UnityEngine;
using TalroDor.Internal.SOEvent;
using UnityEngine.Events;

namespace TalroDor.DrawClimber
{

    public class OnPlayerAndOpponentCreated : IAAGameEvent<OnPlayerAndOpponentCreatedListener>
    {
        public void Raise(Transform player, Transform opponent)
        {
            // Counting down lets a listener unregister itself during its callback without skipping
            // another.
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(player, opponent);
            }
        }
    }
}
