/*
 * The states a rewarded-video module goes through (hidden, shown and idle, ready, playing the
 * video, reward complete), the event raised on each change, and the module marker.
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

    public interface IRVModule
    {
    }
}
