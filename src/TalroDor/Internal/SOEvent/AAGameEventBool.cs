/*
 * A bool-carrying event asset whose Raise passes the same value to each registered bool listener,
 * latest registration first.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event bool", menuName = "AA/Create Event SO/Game Event bool")]
    public class AAGameEventBool : IAAGameEvent<AAGameEventListenerBool>
    {
        public void Raise(bool b)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(b);
            }
        }
    }
}
