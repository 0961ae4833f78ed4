using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty AAGameEvent subtype, kept as a distinct asset type.
    /// </summary>
    public class AAGameEvent_OnFeverEnd : AAGameEvent
    {


    }
}
