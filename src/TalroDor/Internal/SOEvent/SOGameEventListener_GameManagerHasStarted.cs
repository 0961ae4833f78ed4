using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty AAGameEventListener subtype, used as a distinct component.
    /// </summary>
    public class SOGameEventListener_GameManagerHasStarted : AAGameEventListener
    {

    }
}
