/*
 * Runs the shop's buy button in one of two modes chosen by A/B-test flags. In FUNRACE it buys one
 * chosen item at that item's own price. In FLIPMAN and TRAINTAXI it charges one shared price for a
 * whole list, then picks a random locked item with a short roulette animation. EnableMe sets the
 * target and calls REFRESH, which works out the price and turns the button on or off. Both modes
 * end in DOBuyAndUnlockAndSelectAndUse, which deselects the other skins and marks the bought item
 * as unlocked, selected and in use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TalroDor.DrawClimber;
using AlleRen.Reward;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ButtonBuyShopItem : MonoBehaviour
{
    public GameObject closeButton;
    public CanvasGroup canvasGroup;
    public UIShopItem uiShopItem;
    public List<UIShopItem> listShopItems;
    public TextMeshProUGUI textPrice;
    /// <summary>
    /// REFRESH sets this price and OnClicked later subtracts it, so REFRESH must have run on the
    /// current list before a click.
    /// </summary>
    public int priceFlipManTaxiTrain;
    public List<UIShopItem> listToUse;

    public void EnableMe(UIShopItem uiShopItem)
    {
        this.uiShopItem = uiShopItem;
        listShopItems = null;
        REFRESH();
    }

    public void EnableMe(List<UIShopItem> listShopItems)
    {
        uiShopItem = null;
        this.listShopItems = listShopItems;
        REFRESH();
    }


    /// <summary>
    /// In FUNRACE the button is hidden or shown outright. In the other modes it stays visible but
    /// drops to half alpha and stops taking input.
    /// </summary>
    private void DisableLogic(bool _enabled)
    {
        if (!_enabled)
        {
            if (ABTestHandler.ABT3_MONET_FUNRACE)
            {
                gameObject.SetActive(false);
                return;
            }
            else
            {
                canvasGroup.alpha = 0.5f;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }
        else
        {
            if (ABTestHandler.ABT3_MONET_FUNRACE)
            {
                gameObject.SetActive(true);
                return;
            }
            else
            {
                canvasGroup.alpha = 1f;
                canvasGroup.interactable = true;
                canvasGroup.blocksRaycasts = true;
            }
        }
    }

    int diamondCount => RewardManager.instance.diamondCount;

    public void REFRESH()
    {
        if (ABTestHandler.ABT3_MONET_FUNRACE)
        {
            //1 skin
            if (uiShopItem == null)
            {
                DisableLogic(false);
                return;
            }

            // Example: an item priced 300 with a balance of 250 turns the button off. With a
            // balance of exactly 300 it turns on, because only a price strictly above the balance
            // blocks it.
            if (uiShopItem.scriptableShopElement.isUnlocked)
            {
                DisableLogic(false);
                return;
            }
            else if (uiShopItem.scriptableShopElement.price > diamondCount)
            {
                DisableLogic(false);
                return;
            }
            else
            {
                DisableLogic(true);
                textPrice.SetText(uiShopItem.scriptableShopElement.price.ToString());
            }
        }
        else if (ABTestHandler.ABT3_MONET_FLIPMAN || ABTestHandler.ABT3_MONET_TRAINTAXI)
        {
            if (listShopItems == null)
            {
                DisableLogic(false);
                return;
            }

            // FindAll returns an empty list rather than null, so the count check alone decides
            // whether anything is left to buy.
            var listHaveLocked = listShopItems.FindAll(p => p.scriptableShopElement.isUnlocked == false);
            if (listHaveLocked != null && listHaveLocked.Count > 0)
            {
                //compute the next price for all the shopitems
                priceFlipManTaxiTrain = ShopManager.instance.GetPriceFlipManTaxiTrain(listShopItems);
                // Writes the shared price into every item asset, so each item reports the same
                // price the button text shows.
                foreach (var uiShopItem in listShopItems)
                {
                    uiShopItem.scriptableShopElement.price = priceFlipManTaxiTrain;
                }
                textPrice.SetText(priceFlipManTaxiTrain.ToString());

                if (priceFlipManTaxiTrain > diamondCount)
                {
                    DisableLogic(false);
                    return;
                }
                else
                {
                    DisableLogic(true);
                }
            }
            else
            {
                DisableLogic(false);
            }
        }
    }

    public void SetPriceAndDisableLogic(int price)
    {
    }

    void DOBuyAndUnlockAndSelectAndUse()
    {
        if (uiShopItem == null)
        {
            return;
        }
        
        // This is an exact type check. Only PlayerSkin itself raises the skin event; any other
        // element type, including a subclass of PlayerSkin, raises the choreography event.
        if (uiShopItem.scriptableShopElement.GetType() == typeof(PlayerSkin))
        {
            SloMoEvents.onUnlockSkin.Invoke();
        }
        else
        {
            SloMoEvents.onUnlockChoreography.Invoke();
        }

        //unselect all player choice 
        for (int i = 0; i < uiShopItem.shopList.playerModelManager.playerskins.Count; i++)
        {
            // Comparing references leaves the bought item's flags untouched. Each cleared flag
            // that was previously set raises that skin's OnStateChanged.
            if (uiShopItem.shopList.playerModelManager.playerskins[i] != uiShopItem.scriptableShopElement)
            {
                uiShopItem.shopList.playerModelManager.playerskins[i].isSelected = false;
                uiShopItem.shopList.playerModelManager.playerskins[i].isInUse = false;
            }
        }

        // Only FUNRACE pays at this point. The list modes already subtracted the shared price in
        // OnClicked before the roll.
        if (ABTestHandler.ABT3_MONET_FUNRACE)
        {
            RewardManager.instance.diamondCount -= uiShopItem.scriptableShopElement.price;
        }

        uiShopItem.scriptableShopElement.isUnlocked = true;
        uiShopItem.scriptableShopElement.isSelected = true;
        uiShopItem.scriptableShopElement.isInUse = true;
        // The flags are set first, so the item's own refresh and click, and then this button's
        // REFRESH, all see the new state.
        uiShopItem.REFRESH();
        uiShopItem.OnClick();
        REFRESH();
        if (!ABTestHandler.ABT3_MONET_FUNRACE)
        {
            uiShopItem = null; //reset the buyButton
        }
    }


    IEnumerator RandomSelection()
    {
        closeButton.SetActive(false);

        DisableLogic(false);


        List<UIShopItem> listNotUnlocked = new List<UIShopItem>(listShopItems);
        listNotUnlocked = listNotUnlocked.FindAll(p => p.scriptableShopElement.isUnlocked == false).ToList();
        // When nothing is locked, the button hides and the coroutine ends without buying anything.
        if (listNotUnlocked.Count <= 0)
        {
            gameObject.SetActive(false);
            yield break;
        }

        listToUse = new List<UIShopItem>(listNotUnlocked);
        listToUse.Shuffle();

        yield return null;
        yield return null;
        yield return null;

        listToUse.Shuffle();

        int count = listToUse.Count;
        UIShopItem lastShopItem = null;
        // Runs thirty steps of 0.1 s each in real time, about three seconds that timeScale does
        // not affect. The index wraps with modulo, so the winner is listToUse[29 % count]; with
        // four locked items that is index 1.
        for (int i = 0; i < 15 * 2; i++)
        {
            DisableLogic(false);
            lastShopItem = listToUse[(i) % (count)];
            lastShopItem.transform.DOKill();
            lastShopItem.transform.localScale = Vector3.one;
            // Killing earlier tweens and resetting the scale first means each pulse of +0.25, out
            // and back, always starts from one.
            lastShopItem.transform.DOScale(0.25f, 0.1f).SetRelative().SetLoops(2, LoopType.Yoyo);
            lastShopItem.infoItem.lockedObject.SetActive(false);
            TalroDor.Internal.HapticHelper.LightImpact();

            yield return new WaitForSecondsRealtime(0.1f);
            DisableLogic(false);
            if (lastShopItem) lastShopItem.infoItem.lockedObject.SetActive(true);
        }

        uiShopItem = lastShopItem;
        DOBuyAndUnlockAndSelectAndUse();
        REFRESH();
        closeButton.SetActive(true);
    }

    public void OnClicked()
    {
        if (ABTestHandler.ABT3_MONET_FUNRACE)
        {
            // The affordability check for FUNRACE lives in REFRESH, which hides the button when
            // the price is above the balance.
            REFRESH();
            if (gameObject.activeSelf)
            {
                DOBuyAndUnlockAndSelectAndUse();
            }
        }
        else if (ABTestHandler.ABT3_MONET_FLIPMAN || ABTestHandler.ABT3_MONET_TRAINTAXI)
        {
            if (listShopItems != null)
            {
                DisableLogic(false);

                RewardManager.instance.diamondCount -= priceFlipManTaxiTrain;
                StartCoroutine(RandomSelection());
            }
        }

        RewardManager.RefreshUIDiamond();
    }
}
