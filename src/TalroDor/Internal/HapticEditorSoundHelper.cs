/*
 * Stands in for device haptics while running in the Editor, by playing one shared clip through one
 * AudioSource and varying pitch, volume and delayed repeats for each feedback kind. Awake destroys
 * the object outside the Editor; otherwise it keeps the object across scene loads and stores it as
 * the static instance. Every static method returns early when there is no instance. Success,
 * Failure and Warning each play one sound at once and queue two more with DOTween delays, and
 * those delayed lambdas read the static instance when they fire.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal {
    public class HapticEditorSoundHelper : MonoBehaviour {

        public AudioSource audioSource;
        public AudioClip clip;

        static HapticEditorSoundHelper instance = null;

        private void Awake() {

            // Destroy the Script if not in Editor (We want Real Haptic on build, we got here just for the Editor Mode... Other there's no need for extra script)
            if (!Application.isEditor) {
                Destroy(gameObject);
                return;
            }

            DontDestroyOnLoad(gameObject);

            instance = this;
        }

        /// <summary>
        /// Impact strengths differ only in pitch: 1 for heavy, 1.5 for medium and 2 for light.
        /// Pitch stays set on the shared source after a call, so each method sets its own pitch
        /// before playing.
        /// </summary>
        public static void HeavyImpact() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 1f;
            instance.audioSource.PlayOneShot(instance.clip);
        }
        public static void MediumImpact() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 1.5f;
            instance.audioSource.PlayOneShot(instance.clip);
        }
        public static void LightImpact() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 2f;
            instance.audioSource.PlayOneShot(instance.clip);
        }

        /// <summary>
        /// Highest pitch, played at half volume.
        /// </summary>
        public static void Selection() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 3f;
            instance.audioSource.PlayOneShot(instance.clip, 0.5f);
        }

        public static void Success() {
            Debug.Log("2020-----TalroDor.Internal--HapticEditorSoundHelper---Success");
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 1f;
            instance.audioSource.PlayOneShot(instance.clip);

            // Play more sounds
            for (int i = 0; i < 2; i++) {
                // Copy of the loop variable, so each delayed lambda keeps its own index.
                int index = i;
                // Delay the sound
                DOVirtual.DelayedCall(0.2f + 0.2f * i, () => {
                        instance.audioSource.pitch = 1f + index * 0.5f;
                        instance.audioSource.PlayOneShot(instance.clip);
                    });
            }
        }

        public static void Failure() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 3f;
            instance.audioSource.PlayOneShot(instance.clip);

            // Play more sounds
            for (int i = 0; i < 2; i++) {
                int index = i;
                // Delay the sound
                DOVirtual.DelayedCall(0.1f + 0.1f * i, () => {
                        instance.audioSource.pitch = 3f - index * 0.5f;
                        instance.audioSource.PlayOneShot(instance.clip);
                    });
            }
        }

        public static void Warning() {
            if (!Application.isEditor || !instance) return;

            instance.audioSource.pitch = 1f;
            instance.audioSource.PlayOneShot(instance.clip, 0.25f);

            // Play more sounds
            for (int i = 0; i < 2; i++) {
                int index = i;
                // Delay the sound
                DOVirtual.DelayedCall(0.1f + 0.1f * i, () => {
                        instance.audioSource.pitch = 1 + (index % 2);
                        instance.audioSource.PlayOneShot(instance.clip, 0.25f);
                    });
            }
        }
    }
}
