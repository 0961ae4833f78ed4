/*
 * A base panel that toggles its visibility through a Canvas and a CanvasGroup; outside play mode
 * every call returns without doing anything. Show activates the assigned object and enables the
 * canvas and the group, optionally with a given alpha and given interaction and raycast flags.
 * Hide disables the group and the canvas but leaves the object active.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal
{
    public class UIPanelContainer : AAMonoBehaviour
    {
        [SerializeField] private protected CanvasGroup canvasGroup;
        [SerializeField] private protected Canvas canvas;
        /// <summary>
        /// This serialized field hides Component.gameObject, so Show activates whatever object is
        /// assigned here.
        /// </summary>
        [SerializeField] private protected GameObject gameObject;
        public virtual void Show()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            gameObject.SetActive(true);
            canvas.enabled = true;
            SUtil.EnableCG(canvasGroup);
        }

        public virtual void Show(float alpha, bool interectable, bool blockraycast)
        {
            if (!Application.isPlaying)
            {
                return;
            }
            gameObject.SetActive(true);
            canvas.enabled = true;
            SUtil.EnableCG(canvasGroup, alpha, interectable, blockraycast);
        }

        public virtual void Hide()
        {
            if (!Application.isPlaying)
            {
                return;
            }
            SUtil.DisableCG(canvasGroup);
            canvas.enabled = false;
        }

        public CanvasGroup GetCanvasGroup()
        {
            return canvasGroup;
        }
    }
}
