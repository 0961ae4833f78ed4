using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    /// <summary>
    /// An empty parameterless listener subtype, kept as its own component.
    /// </summary>
    public class SOGameEventListener_AAPoolManager : AAGameEventListener
    {
    }
}
