/*
 * Declares concrete, Serializable subclasses of the generic UnityEvent types, one for each payload
 * the events carry. Each has its own non-generic type, so a listener can hold it as a serialized
 * field and wire responses in the Inspector. The generic listeners use these as their ActionT
 * argument.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TalraTia.Tech;
using TalroDor.DrawClimber;

namespace TalroDor.Internal.SOEvent
{
    [System.Serializable] public class UnityEventInt : UnityEvent<int> { }
    [System.Serializable] public class UnityEventBool : UnityEvent<bool> { }
    [System.Serializable] public class UnityEventIntBool : UnityEvent<int,bool> { }
    [System.Serializable] public class UnityEventIntInt : UnityEvent<int,int> { }
    [System.Serializable] public class UnityEventIntBoolInt : UnityEvent<int,bool,int> { }
    [System.Serializable] public class UnityEventFloat : UnityEvent<float> { }
    [System.Serializable] public class UnityEventString : UnityEvent<string> { }
    [System.Serializable] public class UnityEventGameObject : UnityEvent<GameObject> { }
    [System.Serializable] public class UnityEventVector3 : UnityEvent<Vector3> { }
    [System.Serializable] public class UnityEventListVector3 : UnityEvent<List<Vector3>> { }
    [System.Serializable] public class UnityEventPlayerBase : UnityEvent<PlayerBase> { }
}
