/*
 * Drives one persistent full-screen overlay, a CanvasGroup with an Image, reached through the
 * static instance. Fading in raises its alpha from 0 to 1 to cover the screen, and fading out
 * lowers it from 1 to 0 and then hides it. A flash pulses the overlay without blocking input. Each
 * call kills the running fade first, so the latest call wins and the dropped fade's callback never
 * runs. All fades use unscaled time, so they run while the game is paused.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.Internal
{
    public class FadeManager : MonoBehaviour
    {
        #region DOFaader

        public static FadeManager instance;
        [SerializeField] private GlobalColor colorIn, colorOut;
        [SerializeField] private GlobalFloat durationIn;
        [SerializeField] private GlobalFloat durationOut;
        [SerializeField] private GlobalFloat delayIn;
        [SerializeField] private GlobalFloat delayOut;
        [SerializeField] private CanvasGroup canvasHidder;
        [SerializeField] private Image canvasImageHidder;



        public void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            canvasHidder.gameObject.SetActive(true);
            SUtil.EnableCG(canvasHidder);
            // The overlay takes colorIn's configured value here, before both colours are
            // overwritten with black below.
            canvasImageHidder.color = colorIn.Get();
            colorOut.Set(Color.black);
            colorIn.Set(Color.black);
        }

       

        public void DOFadeIn(UnityAction onCompleted)
        {
           
            // With a zero or negative duration the overlay is hidden at once and the callback runs
            // synchronously, with no fade.
            if (durationIn.Get() <= 0f)
            {
                canvasHidder.DOKill();
                SUtil.DisableCG(canvasHidder);
                if (onCompleted != null) { onCompleted(); }
                canvasHidder.gameObject.SetActive(false);
            }
            else
            {
                ForcedAnimIn(colorIn.Get(), durationIn.Get(), delayIn.Get(), onCompleted);
            }

        }

        public void ForcedAnimIn(Color forcedColor, float forcedDuration, float forcedDelay, UnityAction onCompleted)
        {
            canvasHidder.gameObject.SetActive(true);
            canvasHidder.DOKill();
            canvasImageHidder.color = forcedColor;

            // The overlay stays interactive and raycast-blocking once opaque, so input under it is
            // blocked until a fade out or a flash changes that.
            canvasHidder.interactable = true;
            canvasHidder.blocksRaycasts = true;
            canvasHidder.alpha = 0f;
            canvasHidder.DOFade(1f, forcedDuration).SetEase(Ease.Linear).SetDelay(forcedDelay).SetUpdate(true).OnComplete(() =>
            {
                onCompleted?.Invoke();
            });
        }

        public void DOFadeOut(UnityAction onCompleted)
        {
            if (durationOut.Get() <= 0f)
            {
                canvasHidder.DOKill();
                SUtil.DisableCG(canvasHidder);
                if (onCompleted != null) { onCompleted(); }
                canvasHidder.gameObject.SetActive(false);

            }
            else
            {
                ForcedAnimOut(colorOut.Get(), durationOut.Get(), delayOut.Get(), onCompleted);
            }

        }

        public void ForcedAnimOut(Color forcedColor, float forcedDuration, float forcedDelay, UnityAction onCompleted)
        {
            canvasHidder.gameObject.SetActive(true);
            canvasHidder.DOKill();
            canvasImageHidder.color = forcedColor;

            canvasHidder.interactable = true;
            canvasHidder.blocksRaycasts = true;
            // Starts fully opaque whatever the current alpha, so a fade out after a half-finished
            // fade in first jumps to 1.
            canvasHidder.alpha = 1f;
            canvasHidder.DOFade(0f, forcedDuration).SetEase(Ease.Linear).SetDelay(forcedDelay).SetUpdate(true).OnComplete(() =>
            {
                // The callback runs before the object is deactivated, so it still sees the overlay
                // active.
                SUtil.DisableCG(canvasHidder);
                onCompleted?.Invoke();
                canvasHidder.gameObject.SetActive(false);
            });
        }

        public void DOFlash(UnityAction OnCompleted = null)
        {
            DOFlash(Color.white, OnCompleted);
        }

        public void DOFlash(Color color,  UnityAction onCompleted = null)
        {
            canvasHidder.gameObject.SetActive(true);
            canvasHidder.DOKill();
            canvasImageHidder.color = color;

            // Input passes through during a flash, which goes from half alpha to 0 in 0.3 s and
            // leaves the object active at alpha 0.
            canvasHidder.interactable = false;
            canvasHidder.blocksRaycasts = false;
            canvasHidder.alpha = 0.5f;
            canvasHidder.DOFade(0f, 0.3f).SetUpdate(true).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                onCompleted?.Invoke();
            });
        }

        #endregion DOFaader
    }
}
