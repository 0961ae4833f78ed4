/*
 * The home-screen button of the wheel of fortune: it shows and hides itself by toggling its
 * Canvas and GraphicRaycaster together, and a click opens the "WheelOfFortune" module of the RV canvas.
 */
namespace TalraTia.Tool.Shop
{
    using TalraTia.Tech.RVModules;
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonWOF : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;
        public GraphicRaycaster graphicRaycaster;

        public void ShowWheelOfFortune()
        {
            RVWrapper.Instance.ShowFromIGButton("WheelOfFortune");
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
