/*
 * Sound-effects toggle button: it hides itself unless ABTestHandler reports it is initialized, and
 * shows imageNO while SoundManager's toggle is off.
 */
using UnityEngine;

namespace TalroDor.Internal.Sound {
    public class UIButtonSound : MonoBehaviour {

        public GameObject imageNO;

        void Start() {
            if (!TalroDor.DrawClimber.ABTestHandler.isInit) {
                gameObject.SetActive(false);
                return;
            }
            UpdateImages();
        }

        void UpdateImages() {
            imageNO.SetActive(!SoundManager.isActivate);
        }

        /// <summary>
        /// The toggle is flipped and saved through the instance before the image is refreshed.
        /// </summary>
        public void OnClicked() {
            SoundManager.instance.OnClicked();
            imageNO.SetActive(!SoundManager.isActivate);
        }
    }
}
