/*
 * Marker of the reward pickers that rewarded-video modules use.
 */
namespace TalraTia.Tech.RVModules
{
    public interface IRewardPicker
    {
    }
}
