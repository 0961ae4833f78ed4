/*
 * Button that hides itself on Awake and, when clicked, opens the privacy policy through the core
 * manager.
 */
using Obdatec;
using Wb.Extend;

namespace TalroDor.Internal.UI
{
    public class ButtonGDPR : GridTopLeftElement
    {
        public void OnClicked()
        {
            MonoSingleton<CoreManager, CoreBase>.Instance.OpenPrivacyPolicy();
        }

        void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
