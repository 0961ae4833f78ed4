/*
 * An event asset carrying a list of Vector3. Every listener gets the same list instance, so a
 * change one listener makes is seen by the ones called after it.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event List<Vector3>", menuName = "AA/Create Event SO/Game Event List<Vector3>")]
    public class AAGameEventListVector3 : IAAGameEvent<AAGameEventLIstenerListVector3>
    {
        public void Raise(List<Vector3> b)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(b);
            }
        }
    }
}
