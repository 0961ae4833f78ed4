/*
 * Chest room UI variant that shows the guaranteed reward's sprite and tint in a single image and
 * hides a star particle on each reset. Its reward lookup returns the base result unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class PPChestRoomUI : ChestRoomUI
{
    [SerializeField]
    Text _gemCounter;
    [SerializeField]
    Image _itemReward;

    [SerializeField]
    protected GameObject _starParticle;

    public override ScriptableObject GetNextReward(Vector3 position)
    {
        ScriptableObject reward = base.GetNextReward(position);
        if(reward != null)
        {
            ChestRoomPrize prize = (ChestRoomPrize)reward;
            if(prize != null)
            {
                switch (prize._awardType)
                {
                    default:
                        break;
                }

                
        
            }
        }
     
        
        return reward;
    }
    public override void RevealGuaranteedPrize()
    {
    }

    public override void SetRewardTexture(Sprite texture, Color col)
    {
        _itemReward.sprite = texture;
        _itemReward.color = col;
    }

    public override void ResetAndShow()
    {
        // The particle is turned off before the base reset shows the room.
        _starParticle.SetActive(false);
        base.ResetAndShow();
    }
}
