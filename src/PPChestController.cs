/*
 * Singleton chest room controller whose guaranteed prize is a locked chest skin. If any chest skin
 * is still locked, a random one becomes the reward item: its locked icon is shown tinted black and
 * the config's guaranteed prize takes its icon. Otherwise the default prize is used. When the roll
 * in GetNextPrize wins, UnlockGuaranteedPrize unlocks the skin and retints the icon white. A
 * dedicated camera is switched on and off with the room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class PPChestController : ChestRoomController
{
    public static PPChestController Instance;


    [SerializeField]
    GameObject _chestRoomCamera;

    void Awake()
    {
        // The first instance is kept, and any later one destroys its whole GameObject.
        if(Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public override void ShowChestRoom(Action ContinueCallback, Action<bool> RVCallback)
    {
        _chestRoomCamera.SetActive(true);

        
       

        // Only chest skins that are still locked are candidates.
        List<SkinParameter.Skin> skins = (InventoryManager.instance.GetSkinList(SkinType.CHEST).Where(u => !u.unlocked)).ToList<SkinParameter.Skin>();

        _guaranteedRewardObject = null;
        _rewardItem = null;
        if (skins.Count > 0)
        {
            _guaranteedRewardObject = _chestRoomPrizeConfig._GuaranteedPrize;
            _rewardItem = skins[UnityEngine.Random.Range(0, skins.Count)];
            // The reward image starts tinted black and is turned white once the prize is won.
            _chestRoomUI.SetRewardTexture(((SkinParameter.Skin)_rewardItem).lockedIcon, Color.black);
            ((ChestRoomPrize)_guaranteedRewardObject)._Icon = ((SkinParameter.Skin)_rewardItem).icon;
        }
        else
        {
            _guaranteedRewardObject = _chestRoomPrizeConfig._DefaultPrize;
            _chestRoomUI.SetRewardTexture(((ChestRoomPrize)_chestRoomPrizeConfig._DefaultPrize)._Icon, Color.black);
        }
        ((ChestRoomPrize)_guaranteedRewardObject)._isGaranted = true;   

        // Repeats the base round reset without calling base, so the choice made above stands.
        _guaranteedAwarded = false;
        ContinueClicked = ContinueCallback;
        RVWatched = RVCallback;
        _chestRoomUI.ResetAndShow();
    }

    /// <summary>
    /// Returns the prize chosen in ShowChestRoom.
    /// </summary>
    public override ScriptableObject GetGuaranteed()
    {
        return _guaranteedRewardObject;
    }

    public override void CloseUI()
    {
        _chestRoomCamera.SetActive(false);
        base.CloseUI();
    }

    public override ScriptableObject GetDefaultPrize()
    {
        return _chestRoomPrizeConfig._DefaultPrize;
    }

    public override void UnlockGuaranteedPrize(System.Object reward)
    {
        // The base class passes _rewardItem as reward, so the check and the unlock refer to the
        // same skin.
        if (((SkinParameter.Skin)_rewardItem) != null)
        {
            _chestRoomUI.SetRewardTexture(((SkinParameter.Skin)_rewardItem).lockedIcon, Color.white);
            InventoryManager.instance.UnlockSkin(((SkinParameter.Skin)reward).id);
        }
        else
        {
            _chestRoomUI.SetRewardTexture(((ChestRoomPrize)_chestRoomPrizeConfig._DefaultPrize)._Icon, Color.white);
        }

        _chestRoomUI.RevealGuaranteedPrize();
    }

    public override void ContinueButtonClick()
    {
        // The camera and UI are closed first, then the base notifies the UI and runs the continue
        // callback.
        _chestRoomCamera.SetActive(false);
        _chestRoomUI.Hide();
        base.ContinueButtonClick();
    }


    
}
