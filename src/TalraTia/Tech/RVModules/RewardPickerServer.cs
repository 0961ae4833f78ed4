/*
 * Holds server-tuned picker values; an id of int.MinValue means unset, and RewardPicker skips such
 * candidates.
 */
namespace TalraTia.Tech.RVModules
{
    public class RewardPickerServer
    {
        public int id = int.MinValue;
        public int bestRewardId = int.MinValue;
        public float bestRewardWeight = 1f;
        public int[] rewardIds = new int[0];
        public float[] rewardWeights = new float[0];
    }
}
