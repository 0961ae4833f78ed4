/*
 * Shared WaitForSecondsRealtime instances, one per duration; INIT empties the cache.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.Internal
{
    public static class WaitForSecondsRealTimeUtil
    {
        static Dictionary<float, WaitForSecondsRealtime> waits = new Dictionary<float, WaitForSecondsRealtime>();

        public static void INIT()
        {
            waits = new Dictionary<float, WaitForSecondsRealtime>();
        }
    }
}
