/*
 * Drives a claim button. On Start, it takes colours from a settings singleton and makes the button
 * clickable. Show pops the button in by scale and fade. Hide reverses both and deactivates the
 * object once the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UIButtonClaim : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public Image imageOutline;
        public TextMeshProUGUI text;
        public Image imageMain;

        /// <summary>
        /// Read anew from SOSingleton on each access, so Setup uses whatever instance is current.
        /// </summary>
        ButtonRvClaimSettings buttonRvClaimSettings { get => SOSingleton<ButtonRvClaimSettings>.instance; }

        void Start()
        {
            Setup();
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Killing this group's running tweens stops an earlier Hide fade, so its OnComplete
            // cannot deactivate the button after it has been shown.
            canvasGroup.DOKill();
            canvasGroup.transform.localScale = Vector3.zero;
            // Grows from zero to twice its size while fading in, both over 0.3 seconds.
            canvasGroup.transform.DOScale(2.0f, 0.3f);
            canvasGroup.DOFade(1, 0.3f);
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            canvasGroup.DOKill();
            canvasGroup.transform.DOScale(0.0f, 0.3f);

            // Input is turned off right away, so the button cannot be clicked while it fades out.
            canvasGroup.DOFade(0, 0.3f).OnComplete(()=>{
                gameObject.SetActive(false);
            });

            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        void Setup() {
            imageOutline.color = buttonRvClaimSettings.buttonRvCLaimOulineColor;
            text.color = buttonRvClaimSettings.buttonRvCLaimTextColor;
            imageMain.color = buttonRvClaimSettings.buttonRvCLaimMainColor;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }
}
