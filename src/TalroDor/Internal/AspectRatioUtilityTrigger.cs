/*
 * Starts a hold timer when selection begins. If five unscaled seconds pass uninterrupted, it sets
 * the aspect-ratio utility flag, destroys every GameObject found and reloads scene 0. Ending the
 * selection or a click cancels the timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

namespace TalroDor.Internal
{
    public class AspectRatioUtilityTrigger : MonoBehaviour
    {
        public float selectStartTime;
        public bool isSelected;

        private void Awake()
        {
            isSelected = false;
        }

        public void OnSelectStart()
        {
            selectStartTime = 0;
            StopAllCoroutines();
            StartCoroutine(COSelectStart());
        }

        public void OnSelectionEnd()
        {
            StopAllCoroutines();
        }

        public void OnClickedStart()
        {
            StopAllCoroutines();
        }

        private System.Collections.IEnumerator COSelectStart()
        {
            // Unscaled time lets the five seconds run even while timeScale is 0.
            while (selectStartTime < 5)
            {
                selectStartTime += Time.unscaledDeltaTime;
                yield return null;
            }

            StartAspectRatioUtility();
        }

        public void StartAspectRatioUtility()
        {
            SUtil.enableAspectRatioUtility = true;
            // Destroying everything found, including objects kept across scene loads, lets scene 0
            // start fresh.
            var objs = FindObjectsOfType<GameObject>();
            foreach (var gameObject in objs)
            {
                if(gameObject)
                {
                    Destroy(gameObject);
                }
            }
            SceneManager.LoadScene(0);
        }
    }
}
