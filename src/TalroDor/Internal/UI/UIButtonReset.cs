/*
 * The optional reset button of the success panel. Show fades it in and makes it clickable.
 */
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal.UI
{
    public class UIButtonReset : MonoBehaviour
    {
        [SerializeField]
        CanvasGroup canvasGroup;

        public void Show()
        {
            gameObject.SetActive(true);
            canvasGroup.DOKill();
            canvasGroup.DOFade(1, 0.5f);

            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }
    }
}
