/*
 * A button of the hub's left grid (gift, wheel, shop): a top-left menu element whose canvas group
 * shows or hides it, with an exclamation icon.
 */
using TalroDor.Internal;
using UnityEngine;

namespace AlleRen.Reward
{
    public class ButtonLeftMenu : GridTopLeftElement
    {
        public GameObject exclamationIcon;

        public void SetCanvasGroupVisibility(bool visible)
        {
            if (visible) SloMoUtils.Enable(canvasGroup);
            else SloMoUtils.Disable(canvasGroup);
        }

        public virtual void OnClicked()
        {
        }
    }
}
