/*
 * Runs one round of the chest room. ShowChestRoom resets the round state, picks the guaranteed
 * reward from GetGuaranteed or else the config default, stores the callbacks and shows the UI.
 * Each chest opening calls GetNextPrize, which rolls against a chance that grows with the chest
 * number. Once the guaranteed prize has been given, every later chest draws from the general
 * prizes. The virtual hooks are empty here, for subclasses to fill.
 */
using System;
using UnityEngine;

public class ChestRoomController : MonoBehaviour
{
    [SerializeField]
    protected ChestRoomPrizeConfig _chestRoomPrizeConfig;
    protected bool _guaranteedAwarded;
    protected float _specialChance;
    protected ScriptableObject _guaranteedRewardObject;
    [SerializeField]
    protected System.Object _rewardItem;
    [SerializeField]
    protected ChestRoomUI _chestRoomUI;
    protected Action<bool> RVWatched;
    protected Action ContinueClicked;

    public virtual void Initialize()
    {

    }
    public virtual void CloseUI()
    {
    }

    public virtual void ShowChestRoom(Action ContinueCallback, Action<bool> RVCallback)
    {
        _rewardItem = null;
        _guaranteedRewardObject = GetGuaranteed();
        if (_guaranteedRewardObject == null)
        {
            _guaranteedRewardObject = _chestRoomPrizeConfig._DefaultPrize;
        }

        _guaranteedAwarded = false;
        ContinueClicked = ContinueCallback;
        RVWatched = RVCallback;
        _chestRoomUI.ResetAndShow();
    }

    public virtual ScriptableObject GetDefaultPrize()
    {
        return null;
    }
    public virtual void UnlockGuaranteedPrize(System.Object reward)
    {
    }

    protected void HideChestRoom()
    {
        _chestRoomUI.Hide();
    }

    public virtual ScriptableObject GetGuaranteed()
    {
        return null;
    }

    public ChestRoomPrize GetNextPrize(int chestNumber)
    {
        if (!_guaranteedAwarded)
        {
            CheckSpecialChance(chestNumber);
            // Range(0, 100) yields an integer from 0 to 99, so a chance of 101 always wins and a
            // chance of 0 or below never does.
            if (UnityEngine.Random.Range(0, 100) < _specialChance)
            {
                _guaranteedAwarded = true;
                UnlockGuaranteedPrize(_rewardItem);
                
                // The guaranteed object must be a ChestRoomPrize here, or the cast throws.
                return (ChestRoomPrize)_guaranteedRewardObject;
            }
        }

        // Draws uniformly from the general prizes; an empty array makes Range(0, 0) return 0 and
        // the index throws.
        return _chestRoomPrizeConfig._GeneralPrizes[UnityEngine.Random.Range(0, _chestRoomPrizeConfig._GeneralPrizes.Length)];
    }

    /// <summary>
    /// True if the player already owns any skin of the CHEST type.
    /// </summary>
    private bool HasAlreadyUnlockedASkin()
    {
        foreach(SkinParameter.Skin s in InventoryManager.instance.GetPlayerSkinList())
        {
            if (s.skinType == SkinType.CHEST)
                return true;
        }

        return false;
    }

    /// <summary>
    /// chestNumber is the count of chests already opened this round, starting at 0. The chance for
    /// numbers 0 to 4 is -30, -15, 0, 15 and 30, except that chest 2 wins for sure when the player
    /// has no chest skin yet.
    /// </summary>
    private void CheckSpecialChance(int chestNumber)
    {
        if(chestNumber == 2 && !HasAlreadyUnlockedASkin())
        {
            _specialChance = 101f;
        }
        else
        {
            _specialChance = (chestNumber-2)*15;
        }
    }

    public virtual void ContinueButtonClick()
    {
        // The UI is told first, then the stored callback runs if one was given.
        _chestRoomUI.ContinueClicked();
        if (ContinueClicked != null)
        { ContinueClicked(); }
    }

    public void RVButtonClick()
    {
		
    }

}
