/*
 * Base for one skin-shop page. It creates a SkinSlot for each skin of ChildsSkinType, refreshes
 * slots against the equipped skin, and runs the random unlock animation. RandomSkinUnlockAnim
 * highlights random locked slots with lengthening pauses, then draws a skin and unlocks it through
 * InventoryManager. The skin is unlocked by coin or rewarded-video path, then selected through
 * SkinShopManager. _isAnimating is set while that coroutine runs, and subclasses check it to
 * ignore clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TalraTia.Tech;

public abstract class SkinShopGrid : MonoBehaviour
{
    public SkinType ChildsSkinType;

    public RectTransform SkinsParent;
    public GameObject SecondaryLayout;

    protected List<SkinSlot> _skinSlots = new List<SkinSlot>();
    public List<SkinSlot> SkinSlots => _skinSlots;

    protected bool _isAnimating;
    public bool IsAnimating => _isAnimating;

    private SkinSlot _currentAnimatedSlot;

    public virtual void Refresh(string currentSelectedId)
    {
        // Slots are compared against the equipped skin's id from InventoryManager.
        var currentSkinId = InventoryManager.instance.GetCurrentSkin().id;
        foreach (var slot in _skinSlots)
        {
            slot.Refresh(currentSkinId);
        }

        // Disable the layout not to have text if no more skin to unlock.
        if (InventoryManager.instance.GetSkinToUnlock(ChildsSkinType).Count == 0)
        {
            SecondaryLayout.SetActive(false);
        }
    }

    public virtual void InitializeSkinUI(SkinSlot skinSlotPrefab)
    {
        var skinList = InventoryManager.instance.GetSkinList();
        // Slots are created in skin-list order for this grid's type. Each call adds new slots,
        // which is why SkinShopManager calls this only once.
        for (int i = 0; i < skinList.Count; i++)
        {
            var skin = skinList[i];
            if(skin.skinType == ChildsSkinType)
            {
                var skinSlot = Instantiate(skinSlotPrefab, SkinsParent);

                _skinSlots.Add(skinSlot);
                skinSlot.SetSkin(skin);

                // The local transform is reset so each slot sits at the parent's origin with unit
                // scale and no rotation, whatever the prefab held.
                skinSlot.transform.localPosition = Vector3.zero;
                skinSlot.transform.localScale = Vector3.one;
                skinSlot.transform.localRotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Open a random skin that is not unlocked yet.
    /// </summary>
    public System.Collections.IEnumerator RandomSkinUnlockAnim(bool isRV = false)
    {
        _isAnimating = true;
        // This is the pool of still-locked skins of this grid's type. Both the highlight shuffle
        // and the final pick draw from it.
        var skinsToUnlock = InventoryManager.instance.GetSkinToUnlock(ChildsSkinType);

        if (skinsToUnlock.Count == 0)
        {
            yield break;
        }

        int steps = SkinShopManager.Instance.RandomUnlockAnimSteps;
        float maxRange = SkinShopManager.Instance.SkinUnlockAnimRangeMax;
        float minRange = SkinShopManager.Instance.SkinUnlockAnimRangeMin;

        // With a single candidate the shuffle is skipped and that skin is chosen directly.
        if (skinsToUnlock.Count > 1)
        {
            for (int i = 0; i < steps; i++)
            {
                var randomIndex = Random.Range(0, skinsToUnlock.Count);
                SkinSlot slot = null;
                foreach (var slo in _skinSlots)
                {
                    if (slo.skin.id == skinsToUnlock[randomIndex].id)
                    {
                        slot = slo;
                        break;
                    }
                }

                // The pause happens only when the highlight moves to another slot. Drawing the
                // same slot again uses up a step with no wait.
                if (slot != _currentAnimatedSlot)
                {
                    if (_currentAnimatedSlot != null)
                    {
                        _currentAnimatedSlot.CurrentAnimated.SetActive(false);
                    }
                    if (slot != null)
                    {
                        _currentAnimatedSlot = slot;
                        _currentAnimatedSlot.CurrentAnimated.SetActive(true);
                    }
                    // Pauses lengthen from minRange toward maxRange. With 0.07, 0.5 and 15 steps,
                    // step 0 waits 0.07 s, step 7 about 0.27 s and step 14 about 0.47 s.
                    yield return new WaitForSeconds(Mathf.Lerp(minRange, maxRange, ((float)i / (float)steps)));
                }
            }
        }
        yield return new WaitForEndOfFrame();

        if (_currentAnimatedSlot != null)
        {
            _currentAnimatedSlot.CurrentAnimated.SetActive(false);
        }

        // The winner is drawn again, independently of the slot highlighted last.
        var randomUnlockedSkin = Random.Range(0, skinsToUnlock.Count);
        var newSkin = skinsToUnlock[randomUnlockedSkin];

        // The rewarded-video path reports the skin through OnRVWatched. The coin path unlocks it
        // through UnlockSkin.
        if (isRV)
        {
            RVAnimEnd(newSkin);
        }
        else
        {
            CoinAnimEnd(newSkin);
        }
        UnlockAnimEnd(newSkin);
    }

    private void RVAnimEnd(SkinParameter.Skin newSkin)
    {
        InventoryManager.instance.OnRVWatched(newSkin);
    }

    private void CoinAnimEnd(SkinParameter.Skin newSkin)
    {
        InventoryManager.instance.UnlockSkin(newSkin.id);
    }

    private void UnlockAnimEnd(SkinParameter.Skin newSkin)
    {
        SkinSlot slot = null;
        foreach (var slo in _skinSlots)
        {
            if (slo.skin.id == newSkin.id)
            {
                slot = slo;
                break;
            }
        }

        // The slot is looked up by id among this grid's slots to play its reward effect.
        slot.PlayRVFX();
        // Clearing the flag here re-enables the subclasses' click handlers before the shop selects
        // and refreshes the new skin.
        _isAnimating = false;

        // Fast forward to the skin once it is unlocked.
        SkinShopManager.Instance.OnSkinClicked(newSkin);
        Refresh(newSkin.id);
    }

    public virtual void OnOpen()
    {

    }

    public virtual void OnClose()
    {

    }

    public bool Contains(string skinID)
    {
        foreach (var skin in _skinSlots)
        {
            if (skin.skin.id == skinID)
            {
                return true;
            }
        }
        return false;
    }
}
