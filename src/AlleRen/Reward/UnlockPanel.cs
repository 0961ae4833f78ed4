/*
 * A popup that shows a given text for a shop item. Init opens it, and both of its buttons close
 * it.
 */
using UnityEngine;
using TMPro;

namespace AlleRen.Reward
{
    public class UnlockPanel : MonoBehaviour
    {
        public string unlockText;

        public TextMeshProUGUI tmPRO;

        string shopName;
        UIShopItem shopItem;

        public void Init(string textToTranslate, string shop, UIShopItem item)
        {
            this.gameObject.SetActive(true);

            shopName = shop;
            shopItem = item;

            string textTranslate = textToTranslate;
            unlockText = textTranslate;
            // The text is shown exactly as passed in and is also kept in unlockText.
            tmPRO.SetText(textTranslate);
        }

        public void OnClickedBUY()
        {
            // Buying closes the panel the same way cancelling does.
            OnClickedCANCEL();
        }

        public void OnClickedCANCEL()
        {
            print("UnlockPanel - OnClickedCANCEL");

            this.gameObject.SetActive(false);
        }
    }
}
