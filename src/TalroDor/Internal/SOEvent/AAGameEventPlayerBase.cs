/*
 * An event asset carrying a PlayerBase. Raise passes the same reference to each registered
 * PlayerBase listener, starting from the last one added.
 */
using UnityEngine;
using TalraTia.Tech;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event PlayerBase", menuName = "AA/Create Event SO/Game Event PlayerBase")]
    public class AAGameEventPlayerBase : IAAGameEvent<AAGameEventListenerPlayerBase>
    {
        public void Raise(PlayerBase b)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(b);
            }
        }
    }
}
