/*
 * Runs the skin shop as a single instance: it sets up every shop tab, switches the visible tab,
 * applies chosen skins and keeps win, loss and video counts in PlayerPrefs. Start waits one frame,
 * then calls DOAwake on each tab's list and shows the first tab. Call runs on every scene load and
 * when the shop closes. After a short delay it works out which tabs, and whether the shop icon,
 * should show the affordable marker, comparing prices against RewardManager's diamond count.
 * OpenShop and CloseStore wrap the base panel animation with the buy button state and
 * RewardManager's open and close events.
 */
using TalroDor.DrawClimber;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;
using TMPro;
using System.Linq;
using System.Collections.Generic;
using TalroDor.Internal;

using System.Collections;

namespace AlleRen.Reward
{
    public class ShopManager : RewardManagerElement
    {
        public ButtonBuyShopItem buttonBuyShopItem;

        public PlayerSkin playerSkinToApply;
        public Image iconShop;
        public Text textReadyShop;
        public GameObject exclamationIconShop;

        
        /// <summary>
        /// Set in Awake by the first ShopManager; UIShopItem_Chara reaches the shop through it.
        /// </summary>
        public static ShopManager instance;

        public GameObject SHOP;
        public GameObject CanvasShop;
        public RectTransform menu;
        public TextMeshProUGUI txtTitle;

        public ButtonShop[] buttonShopList;
        public ButtonShop currentButtonShop;

        /// <summary>
        /// The three counters are loaded from PlayerPrefs in Awake and written back each time
        /// AddLose, AddWin or AddVideo increments one of them.
        /// </summary>
        [HideInInspector]
        public int loseNumber = 0;
        [HideInInspector]
        public int winNumber = 0;
        [HideInInspector]
        public int videoNumber = 0;

        /// <summary>
        /// True after Call finds at least one affordable locked item.
        /// </summary>
        public bool haveSomethingUnlockable = false;

        /// <summary>
        /// Holds the pending delayed Call so that a new Call can cancel it.
        /// </summary>
        private Tween tweenCall;

        public void Set(ScriptableShopElement scriptableShopElement)
        {
            // Compares the exact runtime type, so only a PlayerSkin itself is applied, not a
            // subclass.
            if (scriptableShopElement.GetType() == typeof(PlayerSkin))
            {
                SetSkin((PlayerSkin)scriptableShopElement);
            }
        }

        public void SetSkin(PlayerSkin playerSkin)
        {
            // The skin is always sent to RewardManager, but it is kept as playerSkinToApply only
            // when it is owned and selected.
            RewardManager.onSetSkin.Invoke(playerSkin, true, false);

            if (playerSkin.isUnlocked && playerSkin.isSelected)
            {
                playerSkinToApply = playerSkin;
            }
        }
        void Awake()
        {
            // A second ShopManager removes its own GameObject, so it never loads counters or
            // subscribes to scene loads.
            if (instance != null)
            {
                Destroy(gameObject);
                return;
            }

            instance = this;

            loseNumber = PlayerPrefs.GetInt("LOSE_NUMBER", 0);
            winNumber = PlayerPrefs.GetInt("WIN_NUMBER", 0);
            videoNumber = PlayerPrefs.GetInt("VIDEO_NUMBER", 0);

            iconShop.color = Color.black;

            this.textReadyShop.gameObject.SetActive(false);
        }

        IEnumerator Start()
        {
            SceneManager.sceneLoaded += SceneManagerOnsceneLoaded;

            // Waiting one frame lets other objects finish Awake and Start before the tab lists are
            // built.
            yield return null;

            for (int i = 0; i < buttonShopList.Length; i++)
            {
                if (buttonShopList[i] != null)
                {
                    buttonShopList[i].shopList.DOAwake();
                    // Only the first tab starts shown; null entries are skipped.
                    buttonShopList[i].Init(i == 0);
                }
            }
        }



        void SceneManagerOnsceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            Call();
        }

        public int GetPriceFlipManTaxiTrain(List<UIShopItem> listShopItems)
        {
            // Counts all unlocked items and prices the next one. With 3 unlocked it returns
            // GetItemPrice(3), the price DOAwake gave the cell at index 4.
            var lastItemThatWasUnlocked = listShopItems.FindAll(p => p.scriptableShopElement.isUnlocked);

            return SloMoUtils.GetItemPrice(lastItemThatWasUnlocked.Count);
        }

        public void Call()
        {
            if (tweenCall != null)
            {
                // Calls made within 0.1 seconds collapse into one run, since each call kills the
                // previous pending one.
                tweenCall.Kill();
            }

            // The final true makes the delay ignore Time.timeScale.
            tweenCall = DOVirtual.DelayedCall(0.1f, () =>
            {
                bool haveToCall = false;

                haveSomethingUnlockable = false;

                foreach (var item in buttonShopList)
                {
                    // Markers are cleared first so that only tabs that still qualify end up
                    // showing one.
                    item.exclamationIcon.gameObject.SetActive(false);
                }
                
                // Under FUNRACE a tab qualifies if any locked item costs no more than the diamonds
                // held; otherwise only the next price in the sequence is checked.
                if (ABTestHandler.ABT3_MONET_FUNRACE)
                {
                    foreach (var item in buttonShopList)
                    {
                        foreach (var shopItem in item.shopList.shopItems)
                        {
                            if (!shopItem.scriptableShopElement.isUnlocked && shopItem.scriptableShopElement.price <= RewardManager.instance.diamondCount)
                            {
                                item.exclamationIcon.gameObject.SetActive(true);

                                // The global icon is set on the first match. Later matching tabs
                                // still get their own marker before the inner loop breaks.
                                if (haveToCall)
                                {
                                    break;
                                }

                                iconShop.color = Color.red;
                                textReadyShop.color = Color.red;
                                this.textReadyShop.gameObject.SetActive(true);
                                exclamationIconShop.SetActive(true);
                                haveSomethingUnlockable = true;
                                haveToCall = true;
                                break;
                            }
                        }
                    }

                    if (!haveToCall)
                    {
                        iconShop.color = Color.black;
                        textReadyShop.gameObject.SetActive(false);
                        exclamationIconShop.SetActive(false);
                        // In this branch the visible tab is not refreshed.
                        return;
                    }
                }
                else
                {
                    foreach (var item in buttonShopList)
                    {
                        if (GetPriceFlipManTaxiTrain(item.shopList.shopItems) <= RewardManager.instance.diamondCount)
                        {
                            item.exclamationIcon.gameObject.SetActive(true);

                            if (!haveToCall)
                            {
                                iconShop.color = Color.red;
                                textReadyShop.color = Color.red;
                                this.textReadyShop.gameObject.SetActive(true);
                                exclamationIconShop.SetActive(true);
                                haveSomethingUnlockable = true;
                                haveToCall = true;
                            }
                        }
                    }

                    if (!haveToCall)
                    {
                        iconShop.color = Color.black;
                        textReadyShop.gameObject.SetActive(false);
                        exclamationIconShop.SetActive(false);
                    }
                    // Runs Init again on every tab, with the current one shown.
                    ShowShopList(currentButtonShop);
                }
            }, true);
        }


        public void ShowShopList(ButtonShop bShop)
        {
            for (int i = 0; i < buttonShopList.Length; i++)
            {
                // The tab matching bShop becomes current and is shown, and all others are hidden;
                // if bShop is not in the list, every tab is hidden.
                if (bShop == buttonShopList[i])
                {
                    currentButtonShop = buttonShopList[i];
                    buttonShopList[i].Init(true);
                }
                else
                {
                    buttonShopList[i].Init(false);
                }
            }
        }

        public int GetDiamondCount()
        {
            return RewardManager.instance.diamondCount;
        }

        public void SetDiamondCount(int count)
        {
            RewardManager.instance.diamondCount = count;
        }

        public int GetCurrentLevel()
        {
            // Defaults to level 1 when nothing is stored.
            return PlayerPrefs.GetInt("currentLevel", 1);
        }

        public void AddLose()
        {
            loseNumber++;
            PlayerPrefs.SetInt("LOSE_NUMBER", loseNumber);
        }

        public void AddWin()
        {
            winNumber++;
            PlayerPrefs.SetInt("WIN_NUMBER", winNumber);
        }

        public void AddVideo()
        {
            videoNumber++;
            PlayerPrefs.SetInt("VIDEO_NUMBER", videoNumber);
        }


        public void OnItemSelected(string shopName, string itemName, UIShopItem shopItem)
        {
        }

        public void ShowPannel(UIShopItem shopItem)
        {
        }

        #region Menu Functions
        public void OpenShop(float duration = 0.15f)
        {
            OPEN(duration);

            // Under FUNRACE the buy button is hidden when the shop opens.
            if (TalroDor.DrawClimber.ABTestHandler.ABT3_MONET_FUNRACE)
            {
                buttonBuyShopItem.gameObject.SetActive(false);
            }
            else
            {
                buttonBuyShopItem.gameObject.SetActive(true);
            }

            ShowShopList(currentButtonShop);
            currentButtonShop.Init(true);

            RewardManager.onOpenShop.Invoke();
        }

        public void CloseStore()
        {
            RewardManager.CloseShop();

            // Markers are recomputed after closing so that diamonds spent in the shop are taken
            // into account.
            Call();

            RewardManager.onCloseShop.Invoke();
        }
        #endregion
    }
}
