/*
 * Drives the world-map scene. Start runs the fade manager's fade-out, copies the saved level into
 * currentLevel, spawns the theme prefab for that level, lays it out and marks its levels, then
 * starts loading scene 2 with activation held back. Pressing play shrinks the button and runs the
 * fade-in. The fade-in's callback then allows the preloaded scene to activate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal {
    public class IWorldLevelManager : MonoBehaviour {
        public Transform buttonPlay;

        public AnimationCurve animCurveClickPlay;

        public IWorldMapData worldMapData;
        public IWorldMapTheme currentTheme;

        public GlobalInt currentLevel;
        public int levelsByTheme {
            get {
                return worldMapData.levelsByTheme;
            }
        }
        /// <summary>
        /// Zero-based index, so a stored level of 1 maps to 0.
        /// </summary>
        public int currentLevelToUse {
            get {
                return currentLevel.Get() - 1;
            }
        }


        /// <summary>
        /// Disabling the component makes every click after the first return at once.
        /// </summary>
        public virtual void OnClickedButtonPlay() {
            if (!enabled) return;
            buttonPlay.DOScale(0, 1).SetEase(animCurveClickPlay);
            FadeManager.instance.DOFadeIn(AllowSceneActivation);
            enabled = false;
        }

        private void AllowSceneActivation() {
            // Relies on Start having set _async. Allowing activation completes the pending scene
            // load.
            _async.allowSceneActivation = true;
        }

        public virtual void Start() {

            if (Application.isPlaying) {

                FadeManager.instance.DOFadeOut(null);
                currentLevel.Set(Settings.CurrentLevel.instance.currentLevel);

                DOStart();
                currentTheme.DOUpdate();
                // Splits the index into the first level of the current theme and the offset within
                // it. With 8 levels per theme and index 19, the start is 16 and the offset is 3,
                // so the labels read 17 to 24 and the fourth marker is current.
                currentTheme.UpdateLevels(currentLevelToUse / levelsByTheme * levelsByTheme, currentLevelToUse - (currentLevelToUse / levelsByTheme * levelsByTheme));
                // Activation stays off until AllowSceneActivation, so the loaded scene waits
                // behind the map.
                _async = AASceneManager.LoadScene(2);
                _async.allowSceneActivation = false;
            }
        }

        public virtual void DOStart() {
            IWorldMapTheme prefab = null;
            // Themes cycle because the theme index wraps by the theme count. With 8 levels per
            // theme and 3 themes, index 30 gives theme 3 % 3 = 0.
            prefab = worldMapData.themeDatas[currentLevelToUse / levelsByTheme % worldMapData.themeDatas.Count].prefab;
            // A child theme whose name matches the prefab ends the method early, so it is kept and
            // nothing is instantiated. Children checked before a match are destroyed, immediately
            // when not playing.
            foreach (IWorldMapTheme item in transform.GetComponentsInChildren<IWorldMapTheme>()) {
                if (prefab.name == item.name) return;
                else if (Application.isPlaying) {
                    Destroy(item.gameObject);
                }
                else {
                    DestroyImmediate(item.gameObject);
                }
            }
            if (Application.isPlaying) {
                currentTheme = Instantiate(prefab);
                currentTheme.gameObject.SetActive(true);
                currentTheme.transform.SetParent(transform, true);
                currentTheme.transform.localPosition = Vector3.zero;
                currentTheme.transform.eulerAngles = Vector3.zero;
            }
        }

        public AsyncOperation _async;
    }
}
