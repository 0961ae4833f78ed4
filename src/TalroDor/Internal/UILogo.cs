/*
 * Hides the logo by shrinking it and fading its canvas group to zero over 0.3 s, then deactivates
 * the object when the fade completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace TalroDor.Internal
{
    public class UILogo : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public TextMeshProUGUI text;

        public void Hide()
        {
            transform.DOScale(0f, 0.3f);
            canvasGroup.DOFade(0f, 0.3f).OnComplete(()=> 
            {
                gameObject.SetActive(false);
            });
        }
    }
}
