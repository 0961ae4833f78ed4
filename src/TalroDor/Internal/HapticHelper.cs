/*
 * Static gateway to Nice Vibrations haptics. Every method returns early when vibrationEnabled is
 * false. MediumImpact, LightImpact and Selection share a 0.02 s limit through lastHaptic; the
 * other methods neither check nor update it.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;
namespace TalroDor.Internal
{
    public class HapticHelper
    {
        /// <summary>
        /// Time of the last rate-limited haptic, taken from Time.realtimeSinceStartup, which
        /// timeScale does not affect.
        /// </summary>
        public static float lastHaptic = 0f;

        public static bool vibrationEnabled = true;

        private static bool canHaptic
        {
            get
            {
                // Example: a LightImpact at 1.000 s blocks a Selection at 1.015 s, since 0.015 is
                // under 0.02, but allows one at 1.025 s.
                if (Time.realtimeSinceStartup - lastHaptic < 0.02f)
                {
                    return false;
                }

                return true;
            }
        }

        public static void Failure()
        {
            if (!vibrationEnabled)
            {
                return;
            }
            MMVibrationManager.Haptic(HapticTypes.Failure);
        }

        /// <summary>
        /// No rate limit here: any HapticTypes value goes straight through.
        /// </summary>
        public static void Haptic(HapticTypes hapticTypes)
        {
            if (!vibrationEnabled)
            {
                return;
            }
            MMVibrationManager.Haptic(hapticTypes);
        }

        public static void HeavyImpact()
        {
            if (!vibrationEnabled)
            {
                return;
            }
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }

        public static void MediumImpact()
        {
            if (!vibrationEnabled)
            {
                return;
            }

            if (!canHaptic)
            {
                return;
            }
            // Only calls that pass the check update the timestamp, so a rapid stream fires at most
            // once per 0.02 s instead of being starved.
            lastHaptic = Time.realtimeSinceStartup;
            MMVibrationManager.Haptic(HapticTypes.MediumImpact);
        }

        public static void LightImpact()
        {
            if (!vibrationEnabled)
            {
                return;
            }
            if (!canHaptic)
            {
                return;
            }
            lastHaptic = Time.realtimeSinceStartup;
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }

        public static void Selection()
        {
            if (!vibrationEnabled)
            {
                return;
            }
            if (!canHaptic)
            {
                return;
            }
            lastHaptic = Time.realtimeSinceStartup;
            MMVibrationManager.Haptic(HapticTypes.Selection);
        }

        public static void Success()
        {
            // Logged on every call, even when vibration is disabled, because it comes before the
            // check.
            Debug.Log("2020-----TalroDor.Internal--HapticHelper--Success");
            if (!vibrationEnabled)
            {
                return;
            }
 MMVibrationManager.Haptic(HapticTypes.Success);
        }

        public static void Warning()
        {
            if (!vibrationEnabled)
            {
                return;
            }
 MMVibrationManager.Haptic(HapticTypes.Warning);
        }
    }
}
