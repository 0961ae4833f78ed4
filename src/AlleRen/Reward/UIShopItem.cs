/*
 * One cell in a shop grid, bound to a ScriptableShopElement whose unlocked, selected and in-use
 * flags drive the cell. A click clears the other cells in the same ShopList and marks this one. It
 * then passes the element to ShopManager.Set and redraws through REFRESH, which updates the
 * border, the price flag and the info overlay. The ShopManager is looked up among the parents on
 * first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;
using TalroDor.DrawClimber;
using DG.Tweening;
using TalroDor.Internal;

namespace AlleRen.Reward
{
    public class UIShopItem : MonoBehaviour, IShopItem
    {
        public ScriptableShopElement scriptableShopElement;

        private ShopManager _shopManager;

        private ShopManager shopManager
        {
            get
            {
                if (this._shopManager == null)
                {
                    this._shopManager = GetComponentInParent<ShopManager>();
                }

                return this._shopManager;
            }
        }
        bool isSet;

        public UIInfoItem infoItem;
        public Image imageBorder;

        public Image image;
        public Image imageBack;

        public virtual void CheckIsUnlocked()
        {
            if (!scriptableShopElement.isUnlocked)
            {
                // The element with order 0 is the default, so here it is always unlocked and
                // selected.
                if (scriptableShopElement.orderInList == 0) //Default  //IMPORTANT !
                {
                    UnlockItem();
                    SelectItem(true);

                    shopManager.OnItemSelected(shopList.shopName, gameObject.name, this);
                    return;
                }
                int priceItem = scriptableShopElement.price;

                int levelPlayer = shopManager.GetCurrentLevel();
                // Unlocks when the price is strictly below the current level: a price of 5 unlocks
                // at level 6 but not at level 5.
                if (priceItem < levelPlayer)
                {
                    UnlockItem();
                }
            }
        }

        public void DOUpdate()
        {
            // Redraws only in play mode.
            if (Application.isPlaying)
            {
                REFRESH();
            }
        }

        public void SetShopItem(ScriptableShopElement scriptableShopElement)
        {
            if (isSet) return;
            this.scriptableShopElement = scriptableShopElement;
        }

        public bool showPrice { get; set; }

        public ShopList shopList;

        void OnDestroy()
        {
        }

        public virtual void Awake()
        {
        }

        public void REFRESH()
        {
            CheckIsSelected();
            CheckPrice();

            infoItem.UpdateInfoItem();
        }

        public void CheckIsSelected()
        {
            if (this.scriptableShopElement && this.scriptableShopElement.isSelected && this.shopList)
            {
                this.shopList.lastSelectedItem = this;
            }

            if (imageBorder)
            {
                // Red marks the selected cell, white the rest.
                imageBorder.color = this.scriptableShopElement.isSelected ? Color.red : Color.white;
            }
        }

        public virtual void CheckPrice()
        {
            if (scriptableShopElement.isUnlocked)
            {
                // No price is shown for owned or free items.
                showPrice = false;
                return;
            }
            if (scriptableShopElement.price == 0)
            {
                showPrice = false;
                return;
            }


            showPrice = true;
        }

        public void SelectItem(bool select)
        {
            this.scriptableShopElement.isSelected = select;

            // Selecting deselects the previously selected cell, whose own call with false stops
            // after setting the flag. The choice is then saved under the shop name plus
            // "IS_SELECTED", with this object's name as the value.
            if (select && this.shopList.lastSelectedItem != this)
            {
                if (this.shopList.lastSelectedItem != null)
                {
                    this.shopList.lastSelectedItem.SelectItem(false);
                }

                this.shopList.lastSelectedItem = this;
                PlayerPrefs.SetString(this.shopList.shopName + "IS_SELECTED", gameObject.name);
            }
        }

        public void UnlockItem()
        {
            this.scriptableShopElement.isUnlocked = true;
            showPrice = false;
        }

        public virtual void OnClick()
        {
            // Outside FUNRACE a locked cell cannot be chosen, and the buy button pulses instead.
            // SetRelative adds 0.1 to the scale, and 4 yoyo loops take it to 1.1 and back twice.
            if (!ABTestHandler.ABT3_MONET_FUNRACE && !this.scriptableShopElement.isUnlocked)
            {
                shopManager.buttonBuyShopItem.transform.DOKill();
                shopManager.buttonBuyShopItem.transform.localScale = Vector3.one;
                shopManager.buttonBuyShopItem.transform.DOScale(0.1f, 0.1f).SetRelative().SetLoops(4, LoopType.Yoyo);
                HapticHelper.Warning();
                return;
            }

            // Every other cell loses its selected and in-use flags before this one is marked.
            foreach (var item in shopList.shopItems)
            {
                if (item != this)
                {
                    item.scriptableShopElement.isSelected = false;
                    item.scriptableShopElement.isInUse = false;
                    item.CheckIsSelected();
                }
            }

            // Under FUNRACE even a locked cell becomes selected, so it can be shown through
            // ShopManager.Set; in-use is still set only for owned items.
            if (TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
            {
                this.scriptableShopElement.isSelected = true;
                HapticHelper.LightImpact();
            }

            if (scriptableShopElement.isUnlocked)
            {
                if (!TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
                {
                    this.scriptableShopElement.isSelected = true;
                    HapticHelper.LightImpact();
                }

                this.scriptableShopElement.isInUse = true;
            }
            else
            {
                if (!TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
                {
                    HapticHelper.Warning();
                }
            }

            this.CheckIsSelected();

            if (TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
            {
                shopManager.buttonBuyShopItem.EnableMe(this);
            }
            // Sent after the flags change, so ShopManager keeps the skin only if it is owned and
            // selected.
            shopManager.Set(this.scriptableShopElement);
            DOUpdate();

            if (scriptableShopElement.isUnlocked)
            {
                this.SelectItem(true);
                shopManager.OnItemSelected(shopList.shopName, gameObject.name, this);
            }
            else
            {
                shopManager.ShowPannel(this);
            }
        }
    }
}
