/*
 * The start button of the home screen. Show fades it in; a click raises the start event and fades
 * it out. Its colours come from ButtonStartSettings.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UIButtonStart : MonoBehaviour
    {
        [SerializeField]
        AAGameEvent onClickedStartButton;
        [SerializeField]
        CanvasGroup canvasGroup;
        [SerializeField]
        Image imageOutline;

        [SerializeField]
        TextMeshProUGUI text;

        [SerializeField]
        Image imageMain;

        /// <summary>
        /// Read through SOSingleton on every access, so Setup uses whichever ButtonStartSettings
        /// instance is current when Start runs.
        /// </summary>
        ButtonStartSettings buttonStartSettings { get => SOSingleton<ButtonStartSettings>.instance; }

        void Start()
        {
            // The colours are applied once here, so a settings change made after Start does not
            // reach the button.
            Setup();
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // This kills any fade-out started by OnClicked, so its OnComplete cannot deactivate
            // the object right after it was shown again.
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, 0.5f);

            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        void Setup() {
            imageOutline.color = buttonStartSettings.buttonStartOulineColor;
            text.color = buttonStartSettings.buttonStartTextColor;
            imageMain.color = buttonStartSettings.buttonStartMainColor;
        }

        public void OnClicked()
        {
            onClickedStartButton.Raise();
            // Input is blocked before the 0.3 s fade-out starts, so a second click during the fade
            // cannot raise the start event again.
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.DOFade(0, 0.3f).OnComplete(()=>{
                gameObject.SetActive(false);
            });
        }
    }
}
