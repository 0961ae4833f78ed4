/*
 * A rule of RewardPickerOverrides: at the given pick and show counts (below 0: any), the reward
 * rewardId is forced (inclusive) or left out.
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
