/*
 * Runs the chest room. Opening it gives each chest a shuffled coin value and hides both buttons.
 * Chests spend keys stored through the corner key display, and after each opening
 * ShowRvAndCloseButton decides which buttons appear. The RV button grants three keys one by one.
 * Closing runs the callback passed to OpenChestRoom once and clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRen.Reward;
using DG.Tweening;
using UnityEngine;

public class ChestRoomManager : RewardManagerElement
{
    public static ChestRoomManager instance;

    public ChessRoomGridKeyTopLeftCorner chessRoomGridKeyTopLeftCorner;

    public List<ChestRoomElement> chestRoomElementsList;

    public List<int> coinsToOffer;

    public GameObject buttonRV;
    public GameObject buttonClose;


    /// <summary>
    /// Proxies the stored key count, so every read goes to PlayerPrefs and every write saves and
    /// redraws the key icons.
    /// </summary>
    public int totalKetToUse
    {
        get
        {
            return this.chessRoomGridKeyTopLeftCorner.keyCount;
        }
        set
        {
            this.chessRoomGridKeyTopLeftCorner.keyCount = value;
            UpdateVisibility();
        }
    }

    void SetCoinsToOfferList()
    {
        this.coinsToOffer = new List<int>();
        // Builds 25 values, 30, 35, … 150 (i = 24 gives 150), then shuffles them, so at most 25
        // chests can be filled.
        for (int i = 0; i <= 24; i++)
        {
            this.coinsToOffer.Add(30 + i * 5);
        }
        AARandom.Shuffle(coinsToOffer);
    }

    void Awake()
    {
        instance = this;
        chessRoomGridKeyTopLeftCorner.canvasGroup.alpha = 0f;
        SetCoinsToOfferList();
    }

    void Start()
    {
        chessRoomGridKeyTopLeftCorner.canvasGroup.alpha = 0f;
        AARandom.Shuffle(coinsToOffer);
    }

    public void Hide()
    {
        this.chessRoomGridKeyTopLeftCorner.canvasGroup.alpha = 0f;
    }

    public void UpdateVisibility()
    {
        this.chessRoomGridKeyTopLeftCorner.UpdateVisibility();
    }

    public void ShowRvAndCloseButton()
    {
        // While keys remain, both buttons stay hidden so the player keeps opening. At zero keys,
        // Close appears, and RV appears only if some chest is still shut.
        if(totalKetToUse > 0)
        {
            this.buttonRV.SetActive(false);
            this.buttonClose.SetActive(false);
        }
        else
        {
            bool toShow = true;

            if (toShow)
            {
                // Find returns the first unopened chest or null, and Unity's object-to-bool
                // conversion turns that into true or false.
                bool anyCloseIcon = chestRoomElementsList.Find( p => { return p.isClicked == false; } );
                if (!anyCloseIcon)
                {
                    toShow = false;
                }
            }

            this.buttonRV.SetActive(toShow);
            this.buttonClose.SetActive(true);
        }
    }

    public void OpenChestRoom(System.Action _callback,float duration = 0.15f)
    {
        this.OPEN(duration);
        this.buttonRV.SetActive(false);
        this.buttonClose.SetActive(false);
        this.calkBack = _callback;       
        AARandom.Shuffle(coinsToOffer);
        // Rebuilding the list reshuffles all 25 values, so each opening deals a fresh random
        // order; chest i gets entry i.
        SetCoinsToOfferList();
        int counter = 0;
        foreach (ChestRoomElement chestRoomElement in chestRoomElementsList)
        {
            chestRoomElement.Init(coinsToOffer[counter]);
            counter++;
        }
    }

    public void OnClickedRV()
    {
        buttonRV.SetActive(false);
        // Watching the RV counts as success and leads to the key grant.
        OnComplete(true);
    }

    public void OnClickedClose()
    {
        RewardManager.CloseChestRoom();
    }

    System.Action calkBack;
    void OnComplete(bool success)
    {
        if (success)
        {
            buttonRV.SetActive(false);
            buttonClose.SetActive(false);
            // Three delayed increments 0.1 s apart make the keys appear one at a time. The last
            // one raises the count to at least 3, so 0 keys become 1, 2, then 3.
            DOVirtual.DelayedCall(0.1f, () => {
                totalKetToUse++;
            });
            DOVirtual.DelayedCall(0.2f, () => {
                totalKetToUse++;

            });
            DOVirtual.DelayedCall(0.3f, () => {
                totalKetToUse++;
                if(totalKetToUse < 3)
                {
                    totalKetToUse = 3;
                }
            });
        }
    }

    public override void CLOSE()
    {
        // The callback is invoked and cleared before the base close, so it runs at most once per
        // opening.
        calkBack?.Invoke();
        calkBack = null;
        base.CLOSE();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
