using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty string event subtype, used as its own asset type.
    /// </summary>
    public class AAGameEventString_OnGameOver : AAGameEventString
    {
    }
}
