/*
 * An empty subclass of AAGameEvent that adds no members of its own.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace TalroDor.Internal
{
    public class AAGameEvent_OnClickedStartButton : TalroDor.Internal.SOEvent.AAGameEvent
    {
    }
}
