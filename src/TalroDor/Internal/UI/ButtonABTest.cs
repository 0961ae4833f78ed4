/*
 * Hidden developer switch for changing the A/B test cohort at runtime: a fully transparent but
 * clickable button counts taps, and after more than ten it reveals the ButtonValidateABTest panel
 * and becomes a validate button. The panel itself cycles through cohorts. The next click here asks
 * the ABTestHandlerInterface to update the cohort, resets the tap state, raises
 * onClickedButtonAbTestEvent and tears down the scene to reload scene 1. OnGameStarted(true) and
 * OnGameManagerStarted both return to the hidden counting state through Reset, which also rewinds
 * the panel's indexAbTest so cycling restarts from the first entry.
 */
using TalroDor.Internal.Events;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.Utilities;

namespace TalroDor.Internal.UI
{
    public class ButtonABTest : MonoBehaviour
    {
        public AAGameEvent    onClickedButtonAbTestEvent;
        public CanvasGroup    canvasGroup;
        public ButtonValidateABTest buttonValidateABTest;
        public GameObject _uiLoadingPagePrefab;
        public Text           text;
        /// <summary>
        /// Taps counted since the last Reset; only the locked branch of OnClicked increments it.
        /// </summary>
        public int countTap;
        /// <summary>
        /// Once true, the next click commits the cohort and reloads instead of counting.
        /// </summary>
        public bool isEnabled;
        /// <summary>
        /// Alpha 0 with interactable and blocksRaycasts left true makes the button invisible but
        /// still tappable. The panel stays inactive, with its canvas group disabled, until the tap
        /// threshold is reached.
        /// </summary>
        private void Awake()
        {
            buttonValidateABTest.gameObject.SetActive(false);
            SUtil.DisableCG(buttonValidateABTest.canvasGroup);
            canvasGroup.alpha         = 0f;
            canvasGroup.interactable  = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                Reset();
            }
        }

        public void OnGameManagerStarted()
        {
            Reset();
        }

        /// <summary>
        /// Restores the same invisible-but-tappable state as Awake and also zeroes the tap count
        /// and the panel index. OnClicked calls it before raising its event, so listeners see an
        /// already reset button.
        /// </summary>
        public void Reset()
        {
            this.countTap = 0;
            buttonValidateABTest.indexAbTest = 0;
            buttonValidateABTest.gameObject.SetActive(false);
            canvasGroup.alpha         = 0f;
            canvasGroup.interactable  = true;
            canvasGroup.blocksRaycasts = true;
            isEnabled                  = false;
        }

        /// <summary>
        /// Called only when the button unlocks: it relabels the button, enables both canvas groups
        /// through SUtil.EnableCG, then shows the current cohort on the panel.
        /// </summary>
        private void EnableButtonValidate()
        {
            text.text                 = "VALIDATE";
            SUtil.EnableCG(canvasGroup);
            SUtil.EnableCG(buttonValidateABTest.canvasGroup);

            buttonValidateABTest.InitTextWithCurrentABTest();
        }

        /// <summary>
        /// Static teardown used after a cohort change. The first pass deactivates and destroys the
        /// root of every object in a scene that has a build index, then every running DOTween tween
        /// is killed.
        /// </summary>
        public static void DestroyEverythingAndReload()
        {
            //close all tweens /animations
            foreach (var obj in FindObjectsOfType<GameObject>())
            {
                if (obj && obj.transform.root)
                {
                    // A build index of -1 marks roots outside any build-listed scene, such as
                    // DontDestroyOnLoad objects; this pass leaves those to the second loop.
                    if (obj.transform.root.gameObject.scene.buildIndex != -1)
                    {
                        // Destroy only takes effect at the end of the frame, so deactivating first
                        // hides the root and stops its updates immediately.
                        obj.transform.root.gameObject.SetActive(false);
                        Destroy(obj.transform.root.gameObject);
                    }
                }
            }

            DOTween.KillAll();

            //destroy all singleton
            Time.timeScale = 0f;
            foreach (var obj in FindObjectsOfType<GameObject>())
            {
                if (obj && obj.transform.root)
                {
                    // The second pass takes only roots with build index -1 and destroys them
                    // unless the root name contains one of these substrings. Because the match is
                    // a plain Contains, any root whose name includes one of these pieces survives
                    // the reload.
                    if (!(obj.transform.root.gameObject.scene.buildIndex != -1) &&
                        !obj.transform.root.name.Contains("ABTEST HANDLER") &&
                        !obj.transform.root.name.Contains("INIT SINGLETON SO") &&
                        !obj.transform.root.name.Contains("DalmevanSauce") &&
                        !obj.transform.root.name.Contains("BannerBackground") &&
                        !obj.transform.root.name.Contains("DalmevanGDPR") &&
                        !obj.transform.root.name.Contains("AppRater") &&
                        !obj.transform.root.name.Contains("[Dotween]") &&
                        !obj.transform.root.name.Contains("GameAnalytics") &&
                        !obj.transform.root.name.Contains("Mixpanel") &&
                        !obj.transform.root.name.Contains("Adjust") &&
                        !obj.transform.root.name.Contains("RestClient") &&
                        !obj.transform.root.name.Contains("MoPub") &&
                        !obj.transform.root.name.Contains("UnityFacebook") &&
                        !obj.transform.root.name.Contains("UPDATE MANAGER") &&
                        !obj.transform.root.name.Contains("FIXED UPDATE MANAGER") &&
                        !obj.transform.root.name.Contains("NicknameManager") &&
                        !obj.transform.root.name.Contains("aaaaa"))
                    {
                        obj.transform.root.gameObject.SetActive(false);
                        Destroy(obj.transform.root.gameObject);
                    }
                }
            }

            // Loads the scene at build index 1 and instantiates the Resources prefab named "CANVAS
            // UI LOADING PAGE".
            SceneManager.LoadScene(1);
            Instantiate(Resources.Load("CANVAS UI LOADING PAGE"));
        }

        /// <summary>
        /// In the unlocked state the steps run in order: update the cohort, reset this button,
        /// raise the event, then tear down and reload.
        /// </summary>
        public void OnClicked()
        {
            if (isEnabled)
            {
                FindObjectOfType<ABTestHandlerInterface>().UpdateCohort();
                Reset();
                onClickedButtonAbTestEvent.Raise();
                DestroyEverythingAndReload();
            }
            else
            {
                countTap++;
                // The test is strictly greater than 10, so taps 1 to 10 only print the count and
                // tap 11 unlocks the button.
                if (countTap > 10)
                {
                    isEnabled = true;
                    EnableButtonValidate();
                    buttonValidateABTest.gameObject.SetActive(true);
                    // Blocks this button for one second after unlocking through a DOTween delayed
                    // call. Without the block, the same burst of taps that unlocked it could
                    // immediately hit the validate branch and trigger the reload.
                    canvasGroup.interactable = false;
                    canvasGroup.blocksRaycasts = false;
                    DOVirtual.DelayedCall(1f, ()=>
                    {
                        canvasGroup.interactable = true;
                        canvasGroup.blocksRaycasts = true;
                    });
                }

                print("count Tap = " + countTap);
            }
        }
    }
}
