/*
 * The home-screen button of the free chest: it shows and hides itself by toggling its
 * Canvas and GraphicRaycaster together, and a click opens the "FreeChest" module of the RV canvas.
 */
namespace TalraTia.Tool.Shop
{
    using TalraTia.Tech.RVModules;
    using UnityEngine;
    using UnityEngine.UI;

    public class FreeChestButton : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;
        public GraphicRaycaster graphicRaycaster;

        public void ShowFreeChest()
        {
            RVWrapper.Instance.ShowFromIGButton("FreeChest");
        }

        public void ShowButton()
        {
            canvas.enabled = true;
            graphicRaycaster.enabled = true;
        }

        public void HideButton()
        {
            canvas.enabled = false;
            graphicRaycaster.enabled = false;
        }
    }
}
