using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.Internal {
    public class CanvasHandTuto : MonoBehaviour {
        static CanvasHandTuto instance = null;

        public GameObject fingerTuto;

        private void Awake() {

            // Destroy the Script if not in Editor (We want Real Hand on build, we got here just for the Editor Mode... Other there's no need for extra script)
            if (!Application.isEditor) {
                Destroy(gameObject);
                return;
            }

            instance = this;
            instance.fingerTuto.SetActive(false);
        }


        public static void ShowAtPosition(Vector3 worldPosition) {
            instance.fingerTuto.SetActive(true);
            instance.fingerTuto.transform.position = Camera.main.WorldToScreenPoint(worldPosition);
        }

        public static void ShowAtPosition(Gesture gesture) {
            instance.fingerTuto.SetActive(true);
            instance.fingerTuto.transform.position = gesture.position;
        }
        public static void HIDE() {
            instance.fingerTuto.SetActive(false);
        }
        public void Hide() {
            fingerTuto.SetActive(false);
        }
    }
}
