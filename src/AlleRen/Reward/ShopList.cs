/*
 * Lays out one shop tab's grid of item cells and keeps their selection state consistent.
 * ShopManager calls DOAwake once. DOAwake binds each cell to the player skin at the same index,
 * assigns prices, and on the first run marks skin 0 as owned, selected and worn. All elements
 * share one OnStateChanged event, and its StateChanged handler clears the selected and in-use
 * flags of the other cells. Init, called from ButtonShop, sizes the grid cells and resets the
 * parent scroll view when the tab is shown.
 */
using TalroDor.Internal;
using TalroDor.DrawClimber;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

namespace AlleRen.Reward
{
    public class ShopList : MonoBehaviour
    {
        public ShopManager shopManager;
        /// <summary>
        /// Created in DOAwake and handed to every bound element, so any of them can report a change
        /// through it.
        /// </summary>
        public OnStateChanged OnStateChanged;
        public PlayerModelManager playerModelManager;
        public List<UIShopItem> shopItems;

        /// <summary>
        /// Used only when resizeCells is on, to compute square cells in Init.
        /// </summary>
        public int columns = 5;
        public int spacing = 5;
        public bool resizeCells = true;
        int shopItemCount;
        /// <summary>
        /// Becomes true at the end of EnableLogic; OnEnable does nothing before that.
        /// </summary>
        bool isEnabled;

        [HideInInspector]
        public ScrollRect scrollRect;

        public RectTransform rectTransform;
        public GridLayoutGroup gridLayoutGroup;

        [HideInInspector]
        public string shopName;

        [HideInInspector]
        public UIShopItem lastSelectedItem;

        bool QuadaNoIsInit
        {
            get
            {
                return QuadaNo.isInit;
            }
        }

        public void DOAwake()
        {
            // Without a skin source the list is hidden, and none of the later setup happens,
            // including creating the event.
            if (playerModelManager == null)
            {
                gameObject.SetActive(false);
                return;
            }

            // Cells and skins pair by index, so playerskins needs at least as many entries as
            // shopItems. The first cell is free and cell i gets SloMoUtils.GetItemPrice(i - 1), so
            // cell 3 costs GetItemPrice(2).
            for (int i = 0; i < shopItems.Count; i++)
            {
                shopItems[i].scriptableShopElement = playerModelManager.playerskins[i];

                if (i >= 1)
                {
                    shopItems[i].scriptableShopElement.price = SloMoUtils.GetItemPrice(i - 1);
                }
                else
                {
                    shopItems[i].scriptableShopElement.price = 0;
                }
            }

            var grid = GetComponent<GridLayoutGroup>();
            // Under the FUNRACE group the cells are taller: 256.6 instead of 195.12.
            if (ABTestHandler.ABT3_MONET_FUNRACE)
            {
                grid.cellSize = new Vector2(190.14f, 256.6f);
            }
            else
            {
                grid.cellSize = new Vector2(190.14f, 195.12f);
            }

            // The event must exist before EnableLogic, which gives it to each element;
            // StateChanged is registered only afterwards.
            OnStateChanged = new OnStateChanged();

            EnableLogic();

            OnStateChanged.AddListener(StateChanged);
        }

        void EnableLogic()
        {
            shopItemCount = shopItems.Count;
            for (int i = 0; i < shopItemCount; i++)
            {
                shopItems[i].scriptableShopElement.OnStateChanged = OnStateChanged;
            }
            bool hasToSelectFirstElem = false;
            // A missing PlayerPrefs key under the manager's name marks the first run. In that case
            // skin 0 becomes owned, selected and worn, and all other skins are reset.
            if (!PlayerPrefs.HasKey(playerModelManager.name))
            {
                hasToSelectFirstElem = true;
                PlayerPrefs.SetInt(playerModelManager.name, 0);

                playerModelManager.playerskins[0].isUnlocked = true;
                playerModelManager.playerskins[0].isSelected = true;
                playerModelManager.playerskins[0].isInUse = true;
                for (int i = 1; i < playerModelManager.playerskins.Count; i++)
                {
                    playerModelManager.playerskins[i].isUnlocked = false;
                    playerModelManager.playerskins[i].isSelected = false;
                    playerModelManager.playerskins[i].isInUse = false;
                }
            }

            for (int i = 0; i < shopItems.Count; i++)
            {
                // Each cell gets its skin and redraws before the first-run flags are reapplied to
                // the same element.
                shopItems[i].SetShopItem(playerModelManager.playerskins[i]);
                shopItems[i].DOUpdate();

                if (hasToSelectFirstElem)
                {
                    if (i == 0)
                    {
                        shopItems[i].scriptableShopElement.isUnlocked = true;
                        shopItems[i].scriptableShopElement.isSelected = true;
                        shopItems[i].scriptableShopElement.isInUse = true;
                    }
                    else
                    {
                        shopItems[i].scriptableShopElement.isUnlocked = false;
                        shopItems[i].scriptableShopElement.isSelected = false;
                        shopItems[i].scriptableShopElement.isInUse = false;
                    }

                }

            }
            if (hasToSelectFirstElem)
            {
                // On the first run, clicking the first cell applies the default skin through the
                // normal click path.
                shopItems[0].OnClick();
            }

            isEnabled = true;
        }

        public void StateChanged(ScriptableShopElement s)
        {
            // The handler detaches while it edits other elements, so any change events those edits
            // raise are not handled again inside this call.
            OnStateChanged.RemoveListener(StateChanged);

            // Keeps at most one selected and one in-use element in this list; the element passed
            // in keeps its own flags.
            if (s.isSelected)
            {
                for (int i = 0; i < shopItems.Count; i++)
                {
                    if (shopItems[i].scriptableShopElement != s)
                    {
                        shopItems[i].scriptableShopElement.isSelected = false;
                        shopItems[i].DOUpdate();
                    }
                }
            }
            if (s.isInUse)
            {
                for (int i = 0; i < shopItems.Count; i++)
                {
                    if (shopItems[i].scriptableShopElement != s)
                    {
                        shopItems[i].scriptableShopElement.isInUse = false;
                        shopItems[i].DOUpdate();
                    }
                }
            }

            OnStateChanged.AddListener(StateChanged);
        }

        void OnEnable()
        {
            if (!isEnabled) return;
            // Under FUNRACE, re-enabling the list clicks the selected cell again so the buy button
            // follows it.
            if (!QuadaNoIsInit) return;

            if (ABTestHandler.ABT3_MONET_FUNRACE)
            {
                UIShopItem shopItemSelected = shopItems.Find(p => p.scriptableShopElement.isSelected == true);
                shopManager.buttonBuyShopItem.EnableMe(shopItemSelected);
                shopItemSelected.OnClick();
            }
        }

        void OnDestroy()
        {
            OnStateChanged.RemoveAllListeners();
        }

        public void Init(string name, bool active)
        {
            this.shopName = name;

            // For a hidden tab, Init only records the name.
            if (!active) return;

            if (scrollRect == null)
            {
                scrollRect = gameObject.GetComponentInParent<ScrollRect>();
            }

            if (scrollRect != null)
            {
                scrollRect.content = rectTransform;
                scrollRect.velocity = Vector2.zero;
                scrollRect.content.anchoredPosition = Vector2.zero;
            }

            if (resizeCells)
            {
                // Each cell gets the width minus one spacing per column, divided by the column
                // count. A 1000 wide rect with 5 columns and spacing 5 gives (1000 - 25) / 5 = 195
                // per cell.
                float size = ((rectTransform.rect.width - (columns * spacing)) / columns);
                gridLayoutGroup.cellSize = new Vector2(size, size);
                gridLayoutGroup.spacing = new Vector2(spacing, spacing);
                // Half the spacing is cast to int, so spacing 5 gives 2 pixels of top and bottom
                // padding.
                gridLayoutGroup.padding.top = (int)(spacing * 0.5f);
                gridLayoutGroup.padding.bottom = (int)(spacing * 0.5f);
            }
        }
    }
}
