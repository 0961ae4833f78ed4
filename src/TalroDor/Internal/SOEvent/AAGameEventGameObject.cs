/*
 * A GameObject-carrying event asset; Raise hands the same object reference to each registered
 * listener, starting from the last one added.
 */
using UnityEngine;
using TalraTia.Tech;
namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event GameObject", menuName = "AA/Create Event SO/Game Event GameObject")]
    public class AAGameEventGameObject : IAAGameEvent<AAGameEventListenerGameObject>
    {
        public void Raise(GameObject b)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(b);
            }
        }


    }
}
