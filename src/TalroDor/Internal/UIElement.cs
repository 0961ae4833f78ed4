/*
 * A UI element built on a required CanvasGroup. Show enables the group through SUtil and then
 * calls StartAnim; Hide disables it and then calls StopAnim. Subclasses may override any of the
 * four virtual steps.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    [RequireComponent(typeof(CanvasGroup))]
    public class UIElement : MonoBehaviour
    {
        [SerializeField] protected CanvasGroup canvasGroup;
        public virtual void Show()
        {
            FadeIn();
            StartAnim();
        }
        public virtual void FadeIn()
        {
            SUtil.EnableCG(canvasGroup);
        }
        public virtual void StartAnim()
        {

        }
        public virtual void Hide()
        {
            FadeOut();
            StopAnim();
        }
        public virtual void FadeOut()
        {
            SUtil.DisableCG(canvasGroup);
        }
        public virtual void StopAnim()
        {

        }
    }
}
