/*
 * Shows a loading screen with a fill bar whose pacing follows scene changes and ad readiness.
 * Start sets the background color and logo and begins a slow 10 s fill. It then waits for the
 * first active-scene change at which a QuadaNo object exists. That change restarts the fill as a 3
 * s tween and launches a coroutine. The coroutine speeds the fill up tenfold once the level is 1
 * or a rewarded video is available, and QuadaNo is initialized. When that fill completes, the done
 * event is raised, and the next scene change destroys the page's parent object.
 */
using System.Collections;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Engine;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TalroDor.Internal.UI
{
    public class UILoadingPage : MonoBehaviour
    {
        [SerializeField] private CurrentLevel _currentLevel;
        
        [SerializeField] private AAGameEvent onLoadingPageFillAmountImageDone;
        [SerializeField] private AAGameEvent onLoadingPageStartAnim;

        [SerializeField] private GlobalBool useLogo;
        [SerializeField] private GlobalBool useLoadingPage;
        
        public CanvasGroup CanvasGroup;
        public Image background;
        public Image fillImage;

        public GameObject LOGO;

        /// <summary>
        /// The current fill tween; it is replaced on the qualifying scene change and later sped up
        /// by WaitForRVAvailable.
        /// </summary>
        private Tweener tween;
        Coroutine coroutine;

        private MenuManagerSettings settings => MenuManagerSettings.instance;

        private void OnDestroy()
        {
            // SceneManager.activeSceneChanged is a static event, so the handlers are removed here
            // or they would keep firing for a destroyed page.
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged1;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
        }
        
        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged1;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
        }

        private void SceneManagerOnactiveSceneChanged1(Scene arg0, Scene arg1)
        {
            print("UILoadingPage SceneManagerOnactiveSceneChanged1");
            // Scene changes before a QuadaNo object exists are ignored, and the handler stays
            // subscribed for the next one.
            if (FindObjectOfType<QuadaNo>() == null) return;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged1;

            if (!QuadaNo.isInit)
                QuadaNo.instance = FindObjectOfType<QuadaNo>();
            
            tween.Kill();
            tween = fillImage.DOFillAmount(1f, 3).SetEase(Ease.Linear).SetUpdate(true)
                .OnStart(() =>
                {
                    onLoadingPageStartAnim.Raise();
                })
                .OnComplete(() =>
                {
                    // The teardown handler is attached only after the fill finishes, so scene
                    // changes during the fill don't destroy the page.
                    SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged2;
                    print("UiLoadingPage onLoadingPageFillAmountImageDone.Raise");
                    onLoadingPageFillAmountImageDone.Raise();
                });
            StartCoroutine(WaitForRVAvailable());
        }

        private void SceneManagerOnactiveSceneChanged2(Scene arg0, Scene arg1)
        {
            print("UILoadingPage SceneManagerOnactiveSceneChanged2");
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged1;
            SceneManager.activeSceneChanged -= SceneManagerOnactiveSceneChanged2;
            this.gameObject.SetActive(false);
            fillImage.DOKill();
            // Destroying the parent takes this page with it.
            Destroy(transform.parent.gameObject);
        }

        private void Setup()
        {
            background.color = settings.loadingPageBackgroundColor;
            LOGO.SetActive(useLogo.value);
        }

        IEnumerator Start()
        {
            print("UILoadingPage Start");

            if (!Application.isPlaying)
                yield break;

            if (!useLoadingPage.value)
                this.gameObject.DestroyIfInPlayMode();

            SceneManager.activeSceneChanged += SceneManagerOnactiveSceneChanged1;

            if (CanvasGroup)
            {
                CanvasGroup.alpha = 1;
                CanvasGroup.blocksRaycasts = true;
                CanvasGroup.interactable = true;
            }

            Setup();

            fillImage.DOKill();
            fillImage.fillAmount = 0;
            // A slow 10 s placeholder fill that runs until the qualifying scene change replaces
            // it.
            tween = fillImage.DOFillAmount(1f, 10).SetEase(Ease.Linear).SetUpdate(true);

            yield break;
        }

        private IEnumerator WaitForRVAvailable()
        {
            // Checks every ten frames; level 1 skips the ad wait.
            while (!(_currentLevel.currentLevel == 1 || DalmevanSauce.IsRewardedVideoAvailable()))
            {
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;
                yield return null;   
                yield return null;   
            }

            while (!QuadaNo.isInit)
            {
                yield return null;
                yield return null;
                yield return null;
            }

            yield return null;
            while (tween == null)
            {
                yield return null;
                yield return null;
                yield return null;
            }
            // Ramps the fill's time scale to 10 over one real-time second, so the rest of the 3 s
            // fill finishes about ten times faster.
            tween.DOTimeScale(10, 1).SetUpdate(true).SetEase(Ease.Linear);
        }
    }
}
