/*
 * A parameterless event asset: Raise calls OnEventRaised on every registered listener, walking the
 * list from the last entry to the first.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event void", menuName = "AA/Create Event SO/Game Event void")]
    public class AAGameEvent : IAAGameEvent<AAGameEventListener>
    {
        public void Invoke()
        {
            Raise(); 
        }

        public void Raise()
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised();
            }
        }
    }
}
