using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// A string-carrying event asset; Raise hands the string to each registered string listener,
    /// from the end of the list back to the start.
    /// </summary>
    [CreateAssetMenu(fileName = "Game Event String", menuName = "AA/Create Event SO/Game Event String")]

    public class AAGameEventString : IAAGameEvent<AAGameEventListenerString>
    {
        public void Raise(string b) {
            for (int i = count - 1; i >= 0; i--) {
                eventListeners[i].OnEventRaised(b);
            }
        }
    }
}
