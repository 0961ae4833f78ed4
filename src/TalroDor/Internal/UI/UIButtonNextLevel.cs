/*
 * Controls the next-level button. It takes its colours from a settings singleton, fades in on
 * Show, and fades out on Hide or after a click. A click first offers the chest room. Only when
 * that does not open does it raise the next-level event, and it then fades the button out.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TalraTia.Tech.ChestRoom;
using TalraTia.Tech;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UIButtonNextLevel : MonoBehaviour
    {
        [SerializeField]
        AAGameEvent onClickedNextLevelButton;
        [SerializeField]
        CanvasGroup canvasGroup;
        [SerializeField]
        Image imageOutline;

        [SerializeField]
        TextMeshProUGUI text;

        [SerializeField]
        Image imageMain;

        ButtonNextLevelSettings buttonNextLevelSettings { get => SOSingleton<ButtonNextLevelSettings>.instance; }

        void Start()
        {

            Setup();


        }


        public void Show()
        {
            gameObject.SetActive(true);
            // Stops running fades on the group, including a pending Hide whose OnComplete would
            // deactivate the object.
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, 0.5f);

            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            canvasGroup.DOKill();
            canvasGroup.DOFade(0, 0.3f).OnComplete(()=>{
                gameObject.SetActive(false);
            });
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;


        }

        void Setup() {
            imageOutline.color = buttonNextLevelSettings.buttonNextLevelOulineColor;
            text.color = buttonNextLevelSettings.buttonNextLevelTextColor;
            imageMain.color = buttonNextLevelSettings.buttonNextLevelMainColor;
        }

        public void OnClicked()
        {
            Debug.Log("======================    重来");
            // When TryOpenChestRoom returns true, the next-level event is not raised here; either
            // way, the button fades out.
            if (!ChestRoomKeysManager.Instance.TryOpenChestRoom()) {
                onClickedNextLevelButton.Raise();
            }
            DOFadeOut();
        }

        /// <summary>
        /// Turns input off, then fades to zero over 0.3 seconds and deactivates the object. Unlike
        /// Hide, it does not kill running tweens first.
        /// </summary>
        public void DOFadeOut()
        {
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
            canvasGroup.DOFade(0, 0.3f).OnComplete(()=>{
                gameObject.SetActive(false);
            });
        }

    }
}
