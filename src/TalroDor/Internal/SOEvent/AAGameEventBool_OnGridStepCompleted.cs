/*
 * An empty bool event subtype, kept as a separate asset type.
 */
using UnityEngine;
using TalraTia.Tech;

namespace TalroDor.Internal.SOEvent
{
    public class AAGameEventBool_OnGridStepCompleted : AAGameEventBool
    {
    }
}
