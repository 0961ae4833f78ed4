/*
 * Where a rewarded-video module stands (RVModule.State), and the event raised when it changes.
 */
namespace TalraTia.Tech.RVModules
{
    public enum RVModuleState
    {
        Hidden,
        Idle,
        Ready,
        Playing,
        Complete
    }

    public delegate void StateChangeEvent(RVModuleState state);

    /// <summary>A module the RVWrapper shows (RVModule).</summary>
    public interface IRVModule
    {
    }

    /// <summary>A picker of rewards (RewardPicker).</summary>
    public interface IRewardPicker
    {
    }
}
