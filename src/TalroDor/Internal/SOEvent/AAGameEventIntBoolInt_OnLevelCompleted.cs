using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty subtype of the int-bool-int event, used as a distinct asset.
    /// </summary>
    public class AAGameEventIntBoolInt_OnLevelCompleted : AAGameEventIntBoolInt
    {
    }
}
