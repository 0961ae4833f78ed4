/*
 * Controls the skin shop view. The first OpenShop builds every grid's slots. Each open then shows
 * the view, refreshes the previewed skin and all grids, scrolls to the page holding the selected
 * skin, and calls each grid's OnOpen. _selectedSkinId is the previewed skin, which OnSkinChanged
 * carries to listeners. Close sends the equipped skin through the same event, runs the stored
 * callback once and disables the ScrollPanelManager. ScrollToSkin treats a grid's position in
 * Grids as its page index.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class SkinShopManager : View<SkinShopManager>
{
    public List<SkinShopGrid> Grids;
    public SkinSlot SkinSlotPrefab;
    public Material LockedMat;

    public ScrollPanelManager ScrollPanelManager;

    public float SkinUnlockAnimRangeMin = 0.07f;
    public float SkinUnlockAnimRangeMax = 0.5f;
    public int RandomUnlockAnimSteps = 15;

    public TextMeshProUGUI CoinQuantity;
    public Image CoinPicture;

    public float AnimRotationSpeed;
    public Vector3 MainCameraShopPos;
    public Vector3 MainCameraShopRot;

    public float SkinSize = 0.01f;

    private string _selectedSkinId;

    public event Action<SkinParameter.Skin> OnSkinChanged;
    public event Action<bool> OnSkinVisibleChanged;

    private Action _onCloseCallback;

    bool _isAnimating;

    SkinSlot _currentAnimatedSlot;

    Transform _currentSkin;

    bool _initialized;

    private void Start()
    {
        // The scroll panel takes no input until OpenShop enables it.
        ScrollPanelManager.enabled = false;
        _isAnimating = false;
    }

    public static void SetLayerRecursively(GameObject go, int layerNumber)
    {
        if (go == null) return;
        // Passing true includes inactive children, and the root's own Transform is part of the
        // result, so the whole hierarchy is relabelled.
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
        {
            trans.gameObject.layer = layerNumber;
        }
    }

    /// <summary>
    /// Update only the skin and not the grid. 
    /// Should be only use when needing to update the skin.
    /// </summary>
    public void RefreshSkin()
    {
        // The previewed skin may be locked, so it is fetched whether owned or not.
        var skin = InventoryManager.instance.GetSkinOwnOrNot(_selectedSkinId);
        OnSkinChanged?.Invoke(skin);
    }

    public void Refresh()
    {
        RefreshSkin();

        foreach (var grid in Grids)
        {
            grid.Refresh(_selectedSkinId);
        }
    }

    /// <summary>
    /// Update only the grid and not the skin. 
    /// </summary>
    public void InitializeSkinUi()
    {
        _selectedSkinId = InventoryManager.instance.GetCurrentSkin().id;

        foreach (var grid in Grids)
        {
            grid.InitializeSkinUI(SkinSlotPrefab);
        }
    }

    public void OnSkinClicked(SkinParameter.Skin skin)
    {
        // Clicking an unlocked skin equips it through UseSkin and previews it. Clicking a locked
        // skin only previews it.
        if(!_isAnimating && skin.unlocked)
        {
            InventoryManager.instance.UseSkin(skin.id);
            _selectedSkinId = skin.id;
            Refresh();
        }
        else if (!_isAnimating)
        {
            _selectedSkinId = skin.id;
            Refresh();
        }
    }

    public void OpenShop(Action callback, bool ShowCurrentSkin = true)
    {
        ScrollPanelManager.enabled = true;
        // The slots are built only once, since InitializeSkinUI adds new slots on every call.
        if (!_initialized)
        {
            InitializeSkinUi();
            _initialized = true;
        }
        Show();
        // A later OpenShop replaces the stored callback, so only the latest one runs on Close.
        _onCloseCallback = callback;
        Refresh();

        if (ShowCurrentSkin)
        {
            ScrollToSkin(_selectedSkinId);
        }

        foreach (var grid in Grids)
        {
            grid.OnOpen();
        }
        OnSkinVisibleChanged?.Invoke(true);
    }

    public void Close()
    {
        // Closing is refused while this manager's _isAnimating flag is set.
        if (_isAnimating)
        {
            return;
        }
        OnSkinVisibleChanged?.Invoke(false);
        Hide();
        _onCloseCallback?.Invoke();
        // The callback is cleared after running so it fires once per open.
        _onCloseCallback = null;

        foreach(var grid in Grids)
        {
            grid.OnClose();
        }

        // Listeners are sent back to the equipped skin, which drops any preview of a locked skin.
        OnSkinChanged?.Invoke(InventoryManager.instance.GetCurrentSkin());

        ScrollPanelManager.enabled = false;
    }

    public void LockEverything()
    {
        var skins = InventoryManager.instance.GetSkinList();
        foreach (var skin in skins)
        {
            // Default skins are skipped by both LockEverything and UnlockEverything. Only skins
            // whose state actually changes are touched.
            if (!skin.defaultSkin && skin.unlocked)
                InventoryManager.instance.LockSkin(skin.id);
        }
        Refresh();
    }

    public void UnlockEverything()
    {
        var skins = InventoryManager.instance.GetSkinList();
        foreach (var skin in skins)
        {
            if (!skin.defaultSkin && !skin.unlocked)
                InventoryManager.instance.UnlockSkin(skin.id);
        }
        Refresh();
    }

    protected override void Update()
    {
        base.Update();
        if(_currentSkin != null)
        {
            var rot = Time.deltaTime * AnimRotationSpeed;
            // This spins the shown skin about Y at AnimRotationSpeed degrees per second.
            _currentSkin.transform.Rotate(new Vector3(0, rot, 0));
        }
    }

    public static int GetNextCoinSkinCost(SkinType type)
    {
        var skinBought = InventoryManager.instance.SkinBoughtQuantity;
        var costs = InventoryManager.instance.SkinParameter.RandomSkinCost;
        // The cost clamps to the last entry. With costs {100, 200, 500}, 0 bought gives 100 and 5
        // bought gives index min(5, 2) = 2, which is 500.
        int index = Mathf.Min(skinBought, costs.Length - 1);
        return costs[index];
    }

    public void ShowTutorial(string UnlockedSkinID)
    {
        for (int i = 0; i < Grids.Count; i++)
        {
            foreach (var skin in Grids[i].SkinSlots)
            {
                if(skin.skin.id == UnlockedSkinID)
                {
                    // Every slot with that id in any grid gets its tutorial effect shown before
                    // the panel jumps to it.
                    skin.TutorialFX.SetActive(true);
                }
            }
        }
        ScrollToSkin(UnlockedSkinID);
    }

    public void ScrollToSkin(string skinID)
    {
        if (!string.IsNullOrEmpty(skinID))
        {
            // An id found in no grid scrolls to page 0. If several grids hold it, the last one
            // wins.
            int index = 0;

            for (int i = 0; i < Grids.Count; i++)
            {
                foreach (var skin in Grids[i].SkinSlots)
                {
                    if (skin.skin.id == skinID)
                    {
                        index = i;
                    }
                }
            }

            // The scroll is instant and raises onSnapStep, unless the page is already selected.
            ScrollPanelManager.ScrollToInstant(index);
        }
    }
}
