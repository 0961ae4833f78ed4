using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty parameterless listener subtype, kept as its own component type.
    /// </summary>
    public class AAGameEventListener_OnFixedUpdate : AAGameEventListener
    {
    }
}
