/*
 * Plays the game's sound effects from one persistent object. Awake sets the static instance, keeps
 * the object across scenes and reads the sound toggle from PlayerPrefs. The static Play methods
 * check that toggle, play a clip through the object's AudioSource and set that source's volume
 * scaled by volumeCoef. Diamond sounds are staggered and capped per burst, and the counter resets
 * on each scene load and three seconds after a diamond sound plays. StopMusic fades and destroys a
 * separately assigned music source.
 */
using DG.Tweening;
using UnityEngine;


namespace TalroDor.Internal.Sound {
    public class SoundManager : MonoBehaviour {

        public static SoundManager instance;

        [HideInInspector] public AudioSource musicAudioSource;
        public float volumeCoef = 1f;

        /// <summary>
        /// Static so UIButtonSound can read the toggle directly. It defaults to true when nothing
        /// has been saved.
        /// </summary>
        public static bool isActivate;
        private static int fxDiamondCount;

        [HideInInspector] public float musicFadeSpeed;
        [HideInInspector] public float musicVolume;
        public AudioClip jumpClip, stepClip, wallClip, finishClip, diamondClip, buttonClip;

        private void Awake() {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            isActivate = PlayerPrefsX.GetBool("ButtonSound", true);
        }

        private void Start() {
            // Resets the diamond burst counter on every scene load.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (arg0, mode) => {
                fxDiamondCount = 0;
            };
        }

        private void OnDisable() {
            instance = null;
        }

        public void OnClicked() {
            isActivate = !isActivate;
            PlayerPrefsX.SetBool("ButtonSound", isActivate);
        }

        public static void PlayWallFX() {
            if (!isActivate) return;
            // Every effect returns the same source, so each Play method sets its own volume: wall
            // 0.5, jump 1, button 1, finish 1, step 0.25 and diamond 0.025, each multiplied by
            // volumeCoef.
            instance.GetWallSFX(Vector3.zero).volume = 0.5f * instance.volumeCoef;
        }
        public static void PlayJumpFX() {
            if (!isActivate) return;
            instance.GetJumpSFX(Vector3.zero).volume = 1 * instance.volumeCoef;
        }

        public static void PlayButtonFX() {
            if (!isActivate) return;
            instance.GetbuttonSFX(Vector3.zero).volume = 1 * instance.volumeCoef;
        }


        public AudioSource GetJumpSFX(Vector3 position) {
            return PlaySFX(jumpClip);
        }

        public AudioSource GetStepSFX(Vector3 position) {
            return PlaySFX(stepClip);
        }

        public AudioSource GetWallSFX(Vector3 position) {
            return PlaySFX(wallClip);
        }

        public AudioSource GetFinishSFX(Vector3 position) {
            return PlaySFX(finishClip);
        }


        public AudioSource GetdiamondSFX(Vector3 position) {
            return PlaySFX(diamondClip);
        }

        public AudioSource GetbuttonSFX(Vector3 position) {
            return PlaySFX(buttonClip);
        }


        /// <summary>
        /// Reuses the AudioSource on this object and adds one on first use if none exists, so all
        /// effects share one source.
        /// </summary>
        AudioSource PlaySFX(AudioClip clip) {
            AudioSource source = GetComponent<AudioSource>();
            if (source == null) source = gameObject.AddComponent<AudioSource>();
            source.PlayOneShot(clip);
            return source;
        }

        public static void PlayDiamondFX() {
            if (!isActivate) return;
            if (fxDiamondCount < 0)
                fxDiamondCount = 0;
            // Counts the diamonds in the current burst, and from the eleventh on they are dropped
            // until the counter resets. For example, the third diamond plays after 3 × 0.05 = 0.15
            // s.
            fxDiamondCount++;
            if (fxDiamondCount > 10) return;
            DOVirtual.DelayedCall(fxDiamondCount * 0.05f, () => {
                // Each diamond that plays schedules a reset three seconds later, so a new burst
                // can start after a pause.
                DOVirtual.DelayedCall(3f, () => {
                    fxDiamondCount = 0;
                });
                instance.GetdiamondSFX(Vector3.zero).volume = 0.025f * instance.volumeCoef;
            });
        }
        public static void PlayFinishFX() {
            if (!isActivate) return;
            instance.GetFinishSFX(Vector3.zero).volume = 1f * instance.volumeCoef;
        }

        public static void PlayStepFX() {
            if (!isActivate) return;
            instance.GetStepSFX(Vector3.zero).volume = 0.25f * instance.volumeCoef;
        }


        #region MUSIC
        /// <summary>
        /// Mutes or restores all audio through the listener, independent of isActivate.
        /// </summary>
        public static void SetVolumeOff() {
            AudioListener.volume = 0;
        }

        public static void SetVolumeOn() {
            AudioListener.volume = 1;
        }

        public static void StopMusic(float fadeSpeed = 0.5f) {
            if (!instance) return;
            instance.musicFadeSpeed = fadeSpeed;
            if (instance.musicAudioSource != null && instance.musicAudioSource.clip != null) {
                instance.musicAudioSource.DOKill();
                // DOKill first stops any running fade on the music source. With zero volume or
                // zero fade time the source is destroyed at once; otherwise it fades to silence
                // over fadeSpeed seconds and is then destroyed.
                if (instance.musicVolume == 0 || instance.musicFadeSpeed == 0)
                    instance.destroyMusic();
                else
                    instance.musicAudioSource.DOFade(0, instance.musicFadeSpeed).OnComplete(() => {
                        instance.destroyMusic();
                    });
            }
        }

        /// <summary>
        /// Destroys the whole GameObject that carries the music source and clears the reference, so
        /// later calls return early.
        /// </summary>
        void destroyMusic() {
            if (musicAudioSource == null) return;
            musicAudioSource.Stop();
            Destroy(musicAudioSource.gameObject);
            musicAudioSource = null;
        }

        #endregion
    }
}
