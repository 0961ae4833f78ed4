/*
 * Settings asset for remote config defaults; it has no fields of its own, and INIT only registers
 * it as the shared instance.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace TalroDor.Internal.Settings
{
    [CreateAssetMenu(fileName = "_____________RemoteConfigDefaultValue", menuName = "AA/Remote Config Default Value")]
    public class RemoteConfigDefaultValue : SOSingleton<RemoteConfigDefaultValue>
    {
        public override void INIT()
        {
            _instance = this;
        }
    }
}
