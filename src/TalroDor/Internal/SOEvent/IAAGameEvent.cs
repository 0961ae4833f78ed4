/*
 * Base for every event asset here. It holds the listener list and a running count, and the
 * subclasses' Raise loops use that count as the number of entries to visit.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TalroDor.Internal.SOEvent
{
    public class IAAGameEvent<T> : ScriptableObject where T : IAAGameEventListener
    {
        [System.NonSerialized]
        protected int count;
        [System.NonSerialized]
        protected bool firstTime = true;

        [SerializeField]
        protected readonly List<T> eventListeners = new List<T>();

        public void RegisterListener(T listener)
        {
            // The first register or unregister call after the asset is loaded sets count to zero
            // before changing it.
            if (firstTime)
            {
                firstTime = false;
                count = 0;
            }
            count++;
            eventListeners.Add(listener);
        }

        public void UnregisterListener(T listener)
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
