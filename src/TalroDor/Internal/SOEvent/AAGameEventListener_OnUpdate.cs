using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty AAGameEventListener subtype, kept as its own component.
    /// </summary>
    public class AAGameEventListener_OnUpdate : AAGameEventListener
    {

    }
}
