/*
 * A home-screen button of an RV module: it shows and hides itself by toggling its Canvas and
 * GraphicRaycaster together, and a click opens its module of the RV canvas by name.
 */
namespace TalraTia.Tool.Shop
{
    using TalraTia.Tech.RVModules;
    using UnityEngine;
    using UnityEngine.UI;

    public abstract class RVModuleButton : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;
        public GraphicRaycaster graphicRaycaster;

        protected void ShowModule(string module)
        {
            RVWrapper.Instance.ShowFromIGButton(module);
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
