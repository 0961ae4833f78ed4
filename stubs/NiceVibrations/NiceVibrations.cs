// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): no device, so a haptic is only
// remembered (lastHaptic) for whoever looks.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Selection, Success, Warning, Failure, LightImpact, MediumImpact, HeavyImpact, RigidImpact, SoftImpact, None }

    public static partial class MMVibrationManager
    {
        public static HapticTypes lastHaptic = HapticTypes.None;
        public static void Haptic(HapticTypes type) => lastHaptic = type;
    }
}
