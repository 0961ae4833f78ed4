/*
 * One override rule of the reward picker: at a given pick count and show count (negative = any),
 * force the reward (inclusive) or exclude it.
 */
using System;

namespace TalraTia.Tech.RVModules
{
    [Serializable]
    public class PickingException
    {
        public bool isInclusive;
        public int pickCount = -1;
        public int showCount = -1;
        public int rewardId;
    }
}
