/*
 * Shows a continue popup that offers a rewarded video and reports the outcome to the caller
 * through onContinueScreenSuccess. ShowPopupContinue registers the caller's callback and animates
 * the popup in. A 3-second fill then declines automatically unless a YES button is tapped first.
 * YES hides the popup and plays the video. RewardedVideoCallback then either reports at once or,
 * with showCountDown, waits for a tap that runs a 3-2-1 animation before reporting true.
 * DOCallBackRewardedVideo clears the listeners right after invoking them, so a caller hears at
 * most one result per show.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    /// <summary>
    /// Permet de gerer l'ecran de continue.
    /// </summary>
    public class ContinueScreen : MonoBehaviour
    {

        /// <summary>
        /// Delegate passe en parametre, appele a l'affichage du resultat de la video ou au click de la croix.
        /// </summary>
        public OnContinueScreenSuccess onContinueScreenSuccess;

        /// <summary>
        /// Active le compte à rebours on click de la pub, avant de generer le callback.
        /// </summary>
        public bool showCountDown = false;

        /// <summary>
        /// Image de la film pour la rotation et ask for continue.
        /// </summary>
        public RectTransform imageFilm;
        /// <summary>
        /// Texte du compte a rebours.
        /// </summary>
        public TextMeshProUGUI textCountdown;
        /// <summary>
        /// Texte de départ du compte à rebours.
        /// </summary>
        public string textStartCountdown = "Tap to continue";
        /// <summary>
        /// Button de count down.
        /// </summary>
        public Button buttonCountdown;
        /// <summary>
        /// Parent du Countdown avec les textes.
        /// </summary>
        public CanvasGroup parentCountdown;
        /// <summary>
        /// Bouton de validation.
        /// </summary>
        public Button[] buttonYES;
        /// <summary>
        /// Bouton resusal.
        /// </summary>
        public Button buttonNO;
        /// <summary>
        /// Bouton resusal canvas group.
        /// </summary>
        public CanvasGroup buttonNoCanvasGroup;
        /// <summary>
        /// Canvas de la popuun.
        /// </summary>
        public CanvasGroup canvasGroupAskForContinue;
        /// <summary>
        /// ImageCountDownPopUpContinue.
        /// </summary>
        public Image imageCountDownPopUpContinue;

        #region UNITY EVENT

        /// <summary>
        /// Initialisation du composant.
        /// </summary>
        void Awake()
        {
            // desactivateCanvasGroup
            canvasGroupAskForContinue.alpha = 0;
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;

            textCountdown.text = "";

            // desactivateCountDownParent
            canvasGroupAskForContinue.alpha = 0;
            parentCountdown.interactable = false;
            parentCountdown.blocksRaycasts = false;

            canvasGroupAskForContinue.gameObject.SetActive(true);
            parentCountdown.gameObject.SetActive(false);

            // Creating the event here means Invoke and RemoveAllListeners elsewhere have an
            // instance to work on.
            onContinueScreenSuccess = new OnContinueScreenSuccess();
        }

        /// <summary>
        /// Au moment de la destruction.
        /// </summary>
        void OnDestroy()
        {
            StopAllCoroutines();
            onContinueScreenSuccess.RemoveAllListeners();
            // DOTween.Kill with a target stops the tweens bound to that object, so no callback
            // runs against destroyed components.
            DOTween.Kill(imageFilm);
            DOTween.Kill(canvasGroupAskForContinue);
            DOTween.Kill(imageCountDownPopUpContinue);
            DOTween.Kill(parentCountdown);
            DOTween.Kill(buttonNoCanvasGroup);
            // Scale tweens target the transform, not the CanvasGroup, so they have to be killed
            // separately.
            if (canvasGroupAskForContinue) DOTween.Kill(canvasGroupAskForContinue.transform);
            if (buttonCountdown) DOTween.Kill(buttonCountdown.transform);
        }

        #endregion


        #region PUBLIC

        /// <summary>
        /// Affiche le canvas, bouton asked 4 continue + celui clickable.
        /// </summary>
        public void ShowPopupContinue(UnityAction<bool> onRewardedVideoSuccess)
        {
            gameObject.SetActive(true);

            // Clearing before adding means only the current caller's callback receives this
            // result, even if an earlier show never reported.
            if (onContinueScreenSuccess == null) onContinueScreenSuccess = new OnContinueScreenSuccess();
            onContinueScreenSuccess.RemoveAllListeners();
            onContinueScreenSuccess.AddListener(onRewardedVideoSuccess);
            // Outside the editor, when no rewarded video is ready, the caller gets false at once
            // and the popup is never shown; in the editor the popup always appears.
            if(!Application.isEditor && QuadaNo.adsManager.IsReadyRewardedVideo() ==false)
            {
                DOCallBackRewardedVideo(false);
                return;
            }
            #region Countdown

            #region IMageFilm
            // Killing the old rotation first keeps the endless loops from stacking across repeated
            // shows. The icon swings between -10 and +10 degrees, and SetUpdate(true) keeps it
            // moving while Time.timeScale is 0.
            DOTween.Kill(imageFilm);
            imageFilm.localEulerAngles = -10 * Vector3.forward;
            //Animation icone tour de magie
            imageFilm.DOLocalRotate(10 * Vector3.forward, 0.4f).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo).SetUpdate(true);
            #endregion

            #region Countdown
            //activateCanvasGroup
            canvasGroupAskForContinue.gameObject.SetActive(true);
            // Listeners are removed before being added again so repeated shows don't register
            // OnContinue or OnNo twice.
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            // The countdown button's listener is only added back in RewardedVideoCallback, after a
            // successful video.
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            textCountdown.text = "";

            // desactivateCountDownParent
            canvasGroupAskForContinue.alpha = 0;
            parentCountdown.interactable = false;
            parentCountdown.blocksRaycasts = false;
            parentCountdown.gameObject.SetActive(false);

            foreach (var yes in buttonYES)
            {
                yes.onClick.AddListener(OnContinue);
            }
            buttonNO.onClick.AddListener(OnNo);

            SUtil.DisableCG(buttonNoCanvasGroup);

            #endregion
            // The popup is reset to invisible, non-interactive, empty fill and zero scale so each
            // show grows it in from nothing.
            DOTween.Kill(canvasGroupAskForContinue);
            DOTween.Kill(imageCountDownPopUpContinue);
            imageCountDownPopUpContinue.fillAmount = 0;
            canvasGroupAskForContinue.alpha = 0;
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            canvasGroupAskForContinue.transform.localScale = Vector3.zero;
            canvasGroupAskForContinue.transform.DOScale(1, 0.6f);
            // Input is enabled only once the 0.6 s fade completes, so taps during the entrance do
            // nothing.
            canvasGroupAskForContinue.DOFade(1, 0.6f).SetEase(Ease.OutCubic).SetUpdate(true).OnComplete(() =>
            {
                canvasGroupAskForContinue.interactable = true;
                canvasGroupAskForContinue.blocksRaycasts = true;

                // The NO button becomes usable 1.5 s after the fade-in. SetTarget lets
                // DOTween.Kill(buttonNoCanvasGroup) in OnDestroy cancel this delayed call.
                DOVirtual.DelayedCall(1.5f, () => {
                    buttonNoCanvasGroup.interactable = true;
                    buttonNoCanvasGroup.blocksRaycasts = true;
                    buttonNoCanvasGroup.DOFade(1, 0.3f);
                }).SetTarget(buttonNoCanvasGroup);

                // The fill runs linearly from 0 to 1 over 3 s, then calls OnNo. Ignoring the popup
                // therefore counts as declining, about 3.6 s after the show starts (0.6 s fade
                // plus 3 s fill).
                imageCountDownPopUpContinue.DOFillAmount(1, 3).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
                {
                    OnNo();

                });
            });
            #endregion
        }


        /// <summary>
        /// Desactive le canvas.
        /// </summary>
        void Desactivate()
        {
            // Each reference is checked with Unity's implicit bool, so unassigned or destroyed
            // components are skipped instead of throwing.
            StopAllCoroutines();
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            if (buttonNO) buttonNO.onClick.RemoveListener(OnNo);
            if (buttonCountdown) buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            if (textCountdown) textCountdown.text = "";

            // desactivateCanvasGroup
            if (canvasGroupAskForContinue) canvasGroupAskForContinue.alpha = 0;

            // desactivateCountDownParent
            if (parentCountdown)
            {
                parentCountdown.interactable = false;
                parentCountdown.blocksRaycasts = false;
            }

            if (canvasGroupAskForContinue)
            {
                // Any running popup tween is killed before the 0.3 s shrink and fade start, so the
                // two don't fight over alpha.
                DOTween.Kill(canvasGroupAskForContinue);
                canvasGroupAskForContinue.transform.DOScale(0, 0.3f);
                canvasGroupAskForContinue.DOFade(0, 0.3f).SetEase(Ease.OutCubic).SetUpdate(true);

                canvasGroupAskForContinue.interactable = false;
                canvasGroupAskForContinue.blocksRaycasts = false;
            }

            if (imageCountDownPopUpContinue) DOTween.Kill(imageCountDownPopUpContinue);

            // Deactivating triggers OnDisable, which again removes the button listeners and kills
            // the remaining tweens.
            gameObject.SetActive(false);
        }

        #endregion

        /// <summary>
        /// Runs whenever the screen is hidden, including from OnContinue and Desactivate. It
        /// removes listeners and kills tweens so nothing survives a hide; unlike Desactivate, it
        /// does not check references for null.
        /// </summary>
        private void OnDisable()
        {
            StopAllCoroutines();
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            DOTween.Kill(imageFilm);
            DOTween.Kill(canvasGroupAskForContinue);
            DOTween.Kill(imageCountDownPopUpContinue);
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            canvasGroupAskForContinue.alpha = 0;
        }

        #region EVENT

        /// <summary>
        /// Au clic du bouton continue, va afficher la vidéo.
        /// </summary>
        public void OnContinue()
        {
            // Listeners come off first, so a second tap on YES cannot request a second video.
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            DOTween.Kill(imageFilm);
            DOTween.Kill(canvasGroupAskForContinue);
            DOTween.Kill(imageCountDownPopUpContinue);
            canvasGroupAskForContinue.interactable = false;
            canvasGroupAskForContinue.blocksRaycasts = false;
            canvasGroupAskForContinue.alpha = 0;
            // The popup disappears at once, with no fade, before the video is requested.
            canvasGroupAskForContinue.gameObject.SetActive(false);

            // RewardedVideoCallback receives the video result; the second argument is a fixed
            // string passed through to the ads call.
            QuadaNo.ShowRewardedVideo(RewardedVideoCallback, "double_mfzs");

            // Deactivating here runs OnDisable before the video result arrives, so the popup
            // tweens are already stopped when the callback fires.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Au retour de la rewarded video.
        /// </summary>
        /// <param name="success"></param>
        void RewardedVideoCallback(bool success)
        {
            print("@@@@@@@@@@@@@@@@@@@@@@@@@@@@ ContinueScreen - RewardedVideoCallback --> success : " + success);

            // Si la pub s'est bien passé.
            if (success || Application.isEditor)
            {
                // With showCountDown, success is not reported yet: the countdown panel appears
                // with textStartCountdown and waits for a tap on buttonCountdown.
                if (showCountDown)
                {
                    parentCountdown.alpha = 1;

                    parentCountdown.interactable = true;
                    parentCountdown.blocksRaycasts = true;
                    parentCountdown.gameObject.SetActive(true);
                    textCountdown.text = textStartCountdown;
                    buttonCountdown.onClick.AddListener(OnClickedButtonCountDown);
                }
                else
                {
                    DOCallBackRewardedVideo(true);
                    Desactivate();
                }

            }
            // Si l'utilisateur a cliqué sur la croix sans avoir regarder la fin de la video.
            else
            {
                // The video failed or was closed early, so the caller receives false and the
                // screen is hidden.
                DOCallBackRewardedVideo(false);
                Desactivate();
            }
        }

        /// <summary>
        /// Au clic du button countdown.
        /// </summary>
        void OnClickedButtonCountDown()
        {
            // Removing every listener first means further taps during the countdown do nothing.
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            buttonCountdown.onClick.RemoveListener(OnClickedButtonCountDown);

            RectTransform buttonRect = buttonCountdown.GetComponent<RectTransform>();
            // Three nested pulses each scale the button to 1.2 and back in 0.6 s (two 0.3 s yoyo
            // loops). OnStepComplete fires after each loop, setting "3", then "2", then "1". True
            // is reported after about 1.8 s.
            buttonRect.DOScale(Vector2.one * 1.2f, 0.3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
                {
                    textCountdown.text = "3";
                }).OnComplete(() =>
            {
                buttonRect.DOScale(Vector2.one * 1.2f, 0.3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
                {
                    textCountdown.text = "2";
                }).OnComplete(() =>
                {
                    buttonRect.DOScale(Vector2.one * 1.2f, 0.3f).SetLoops(2, LoopType.Yoyo).SetUpdate(true).OnStepComplete(() =>
                    {
                        textCountdown.text = "1";
                    }).OnComplete(() =>
                    {
                        // The 0.3 s fade is not awaited; success is reported and Desactivate runs
                        // in the same step.
                        parentCountdown.DOFade(0, 0.3f).SetEase(Ease.OutCubic).SetUpdate(true);

                        DOCallBackRewardedVideo(true);
                        Desactivate();
                    });
                });
            });

        }

        /// <summary>
        /// Callback de la video.
        /// </summary>
        /// <param name="sucess"></param>
        void DOCallBackRewardedVideo(bool sucess)
        {
            print("DOCallBackRewardedVideo success = " + sucess);
            // The null check guards only Invoke. Listeners are cleared afterwards, so a later
            // call, such as OnNo after the result is in, reaches no one.
            if (onContinueScreenSuccess != null)
                onContinueScreenSuccess.Invoke(sucess);

            onContinueScreenSuccess.RemoveAllListeners();
        }

        /// <summary>
        /// Au clic du bouton non, stop.
        /// </summary>
        public void OnNo()
        {
            // Reached both from the NO button and from the fill timeout in ShowPopupContinue;
            // either way the caller receives false.
            foreach (var yes in buttonYES)
            {
                yes.onClick.RemoveListener(OnContinue);
            }
            buttonNO.onClick.RemoveListener(OnNo);
            print("@@@@@@@@@@@@@@@@@@@@@@@@@@@@ ContinueScreen - ON CLICKED NO");
            DOCallBackRewardedVideo(false);
            Desactivate();
        }
        #endregion
    }
}
