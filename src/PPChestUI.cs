/*
 * Chest that plays an open animation instead of hiding itself, then shows the prize. Base-currency
 * prizes also launch gem icons from the chest to the room's gem counter, and the guaranteed prize
 * turns on the reward particle.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class PPChestUI : ChestUI
{
    [SerializeField]
    private Animator _chestAnim;
    [SerializeField]
    private Sprite _gemIcon;
    [SerializeField]
    private RectTransform _spawnPosition;

    protected override void DisplayReward(ScriptableObject reward)
    {
        ChestRoomPrize rewardData = (ChestRoomPrize)reward;
        if(rewardData._awardType == ChestAwards.BaseCurrency)
        {
            
            // Launches 40 gem icons of 50 by 50 with a "+ value" label under the room's spawn
            // parent, with no delay or callbacks.
            OldGenericRewardAnimator.Instance.AnimateCurrency(rewardData._Value, 40, _spawnPosition, _chestRoom.GemCounterRect(), _gemIcon, new Vector2(50, 50), true, true, null, null, 0,_chestRoom.GemAnimSpawnPosition());
        }
        _RewardImage.sprite = rewardData._Icon;
        
        _RewardImage.gameObject.SetActive(true);
        // The amount shows for every general prize, and for the guaranteed one only when its value
        // is above 1; a guaranteed skin with value 1 shows no number.
        if (rewardData._isGaranted == false || rewardData._Value > 1)
        {
            _amountText.text = rewardData._Value.ToString();
        }
        else
        {
            _amountText.text = "";
        }
        if (rewardData._isGaranted == true)
        {
            _RewardParticle.SetActive(true);
        }
        
       

    }

    public override void ChestClick()
    {
        if (_opened)
            return;

        _reward = _chestRoom.GetNextReward(transform.position);

        if (_reward != null)
        {
            _opened = true;
            // The animator trigger replaces the base behaviour of hiding the chest object.
            _chestAnim.SetTrigger("Open");
            DisplayReward(_reward);
        }
    }
}
