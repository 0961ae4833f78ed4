/*
 * Data-free settings asset whose INIT only registers it as the shared instance.
 */
using UnityEngine;

namespace TalroDor.Internal.Settings
{
    public class IGlobalVariables : SOSingleton<IGlobalVariables>
    {
        public override void INIT()
        {
            _instance = this;
        }

    }
}
