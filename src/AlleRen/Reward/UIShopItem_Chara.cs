/*
 * A character cell that, after the base click, buys a locked item when enough diamonds are held.
 */
using UnityEngine;

namespace AlleRen.Reward
{
    public class UIShopItem_Chara : UIShopItem
    {
        
        /// <summary>
        /// The base returns early for a locked item outside FUNRACE, yet this purchase branch still
        /// runs. With a price of 100 and 120 diamonds, 20 remain and the item is unlocked and
        /// selected; with 80 diamonds the panel path is taken.
        /// </summary>
        public override void OnClick()
        {
            base.OnClick();

            if (scriptableShopElement.isUnlocked)
            {
                SelectItem(true);
                ShopManager.instance.OnItemSelected(shopList.shopName, gameObject.name, this);
            }
            else
            {
                int diamonCount = ShopManager.instance.GetDiamondCount();
                int price = scriptableShopElement.price;

                if (scriptableShopElement.price <= diamonCount)
                {
                    diamonCount -= price;
                    ShopManager.instance.SetDiamondCount(diamonCount);


                    UnlockItem();
                    SelectItem(true);


                    ShopManager.instance.OnItemSelected(shopList.shopName, gameObject.name, this);
                }
                else
                {
                    ShopManager.instance.ShowPannel(this);
                }
            }
        }
    }
}
