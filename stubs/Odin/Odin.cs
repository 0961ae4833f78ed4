// Stand-in for Odin Inspector and Odin Serializer (Sirenix): the attributes only mark the
// inspector; SerializedScriptableObject and SerializedMonoBehaviour are plain bases whose public
// and [OdinSerialize] fields the stand-in serializer treats as serialized.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject { }
    public class SerializedMonoBehaviour : MonoBehaviour { }
}

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute { }
}
