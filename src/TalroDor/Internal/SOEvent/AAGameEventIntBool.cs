/*
 * An event asset carrying an int and a bool. Raise visits listeners from the end of the list, and
 * registration keeps the shared count in step with the list.
 */
using System.Collections.Generic;
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    [CreateAssetMenu(fileName = "Game Event int bool", menuName = "AA/Create Event SO/Game Event int bool")]
    public class AAGameEventIntBool : IAAGameEvent<AAGameEventListenerIntBool>
    {


        public void Raise(int k, bool b)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                eventListeners[i].OnEventRaised(k, b);
            }
        }                
        
        /// <summary>
        /// Same steps as the base class, with the concrete listener type; calls through this type
        /// reach this copy, which changes the same inherited count and list.
        /// </summary>
        public void RegisterListener(AAGameEventListenerIntBool listener)
        {
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }
            count++;
            eventListeners.Add(listener);
        }

        public void UnregisterListener(AAGameEventListenerIntBool listener)
        {
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }
            count--;
            eventListeners.Remove(listener);
        }

    }
}
