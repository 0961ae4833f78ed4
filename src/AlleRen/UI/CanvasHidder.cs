/*
 * Fades a full-screen colored overlay through a single static instance set in Awake. SHOW cancels
 * any running fade, sets the color and starting alpha, and then tweens to the target alpha after
 * the given delay, unaffected by time scale. Fading to 0 disables the overlay before the
 * completion callback runs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace AlleRen.UI
{
    public class CanvasHidder : MonoBehaviour
    {
        public static CanvasHidder instance;
        public CanvasGroup canvasGroup;
        public Image image;

        #region UNITY
        void Awake()
        {
            instance = this;
            canvasGroup.alpha = 1;
        }
        #endregion

        public static void SHOW(Color color, float alphaFrom, float alphaTo, float duration, float delay, Action OnCompleted = null )
        {
            instance.canvasGroup.DOKill();
            instance.canvasGroup.gameObject.SetActive(true);
            instance.image.color = color;
            instance.canvasGroup.alpha = alphaFrom;
            instance.canvasGroup.DOFade( alphaTo, duration).SetEase(Ease.Linear).SetDelay(delay).SetUpdate(true).OnComplete( ()=> 
            {
                instance.canvasGroup.alpha = alphaTo;
                if ( alphaTo == 0 )
                {
                    instance.canvasGroup.gameObject.SetActive(false);
                }
                OnCompleted?.Invoke();
            });
        }

    }
}
