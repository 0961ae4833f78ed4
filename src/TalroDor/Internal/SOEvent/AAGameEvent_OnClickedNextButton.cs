using UnityEngine;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty AAGameEvent subtype, kept as its own asset type.
    /// </summary>
    public class AAGameEvent_OnClickedNextButton : AAGameEvent
    {


    }
}
