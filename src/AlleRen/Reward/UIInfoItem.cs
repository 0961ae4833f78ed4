/*
 * Updates one shop cell's overlay from its element's flags. A locked item shows the lock and its
 * price; an owned item shows either the in-use label or the use label, never both.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace AlleRen.Reward
{
    public class UIInfoItem : MonoBehaviour, IInfoItem
    {
        public GameObject lockedObject;
        public Image buttonImage;
        public Button button;

        public TextMeshProUGUI textItemInUse;
        public TextMeshProUGUI textUse;

        public ItemPrice itemPrice;

        public UIShopItem shopItem;

        public void UpdateInfoItem()
        {
            // For example, a locked item priced 300 shows the lock and "300", with both labels
            // hidden.
            lockedObject.SetActive(!shopItem.scriptableShopElement.isUnlocked);

            itemPrice.gameObject.SetActive(!shopItem.scriptableShopElement.isUnlocked);
            if (!shopItem.scriptableShopElement.isUnlocked)
            {
                itemPrice.SetTextPrice(shopItem.scriptableShopElement.price.ToString());
            }

            if (shopItem.scriptableShopElement.isUnlocked)
            {
                textItemInUse.gameObject.SetActive(shopItem.scriptableShopElement.isInUse);
                textUse.gameObject.SetActive(!shopItem.scriptableShopElement.isInUse);
            }
            else
            {
                textItemInUse.gameObject.SetActive(false);
                textUse.gameObject.SetActive(false);
            }
        }
    }
}
