/*
 * An event asset carrying an int, a bool and an int. Raise passes all three, in order, to each
 * listener, last registered first.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event int bool int", menuName = "AA/Create Event SO/Game Event int bool int")]
    public class AAGameEventIntBoolInt : IAAGameEvent<AAGameEventListenerIntBoolInt>
    {
        public void Raise(int j, bool b, int k) {
            for (int i = count - 1; i >= 0; i--) {
                eventListeners[i].OnEventRaised(j, b, k);
            }
        }
    }
}
