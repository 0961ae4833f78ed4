// Stand-in for Nice Vibrations: no vibrator here; each haptic is counted by type and printed.
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }

    public static partial class MMVibrationManager
    {
        public static readonly Dictionary<HapticTypes, int> played = new Dictionary<HapticTypes, int>();

        public static void Haptic(HapticTypes type)
        {
            played.TryGetValue(type, out int n);
            played[type] = n + 1;
            UnityEngine.Debug.Log("[haptic] " + type);
        }
    }
}
