/*
 * A tab button for one shop category: when selected it shows its ShopList at full opacity in the
 * menu color, and when deselected it hides the list and dims itself. Clicks go to
 * ShopManager.ShowShopList, which calls Init on every tab so that only the clicked one stays
 * active.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.DrawClimber;
using TalroDor.Internal;

namespace AlleRen.Reward
{
    public class ButtonShop : MonoBehaviour
    {
        /// <summary>
        /// ShopManager.Call shows this when the tab's items hold something the player can afford,
        /// and hides it otherwise.
        /// </summary>
        public GameObject exclamationIcon;

        public Image imageButton;
        public Image imageRectangleTopMenu;

        public ShopManager shopManager;
        public string shopName;

        public string textToUnlockItem;

        public ShopList shopList;

        public CanvasGroup canvasGroup;

        [HideInInspector]
        public bool active;

        public Color colorSelected
        {
            get
            {
                return imageRectangleTopMenu.color;
            }
        }

        public Color colorUnselected
        {
            get
            {
                // Mixes the color halfway toward black, so a top menu color of (1, 0.6, 0.2) gives
                // (0.5, 0.3, 0.1).
                return Color.Lerp(imageRectangleTopMenu.color, Color.black, 0.5f);
            }
        }

        public void Init(bool showList)
        {
            if (showList)
            {
                // Under either of these test groups, the buy button is pointed at this tab's whole
                // item list.
                if (ABTestHandler.ABT3_MONET_FLIPMAN || ABTestHandler.ABT3_MONET_TRAINTAXI)
                {
                    shopManager.buttonBuyShopItem.EnableMe(shopList.shopItems);
                }
                imageButton.color = colorSelected;
            }
            else
            {
                imageButton.color = colorUnselected;
            }

            if (showList)
            {
                shopList.gameObject.SetActive(true);
                shopList.Init(shopName,true);
            }
            else
            {
                shopList.gameObject.SetActive(false);
                // Init still runs when the tab is hidden so the list keeps its shop name; with
                // false it stops after storing the name.
                shopList.Init(shopName, false);
            }
            active = showList;
            if (active)
            {
                canvasGroup.alpha = 1.0f;
            } else
            {
                canvasGroup.alpha = 0.50f;
            }
        }

        public void OnClick()
        {
            print("on clicked button shop : " + name);
            shopManager.ShowShopList(this);
        }
    }

}
