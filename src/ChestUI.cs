/*
 * A single chest: a click asks the room for a reward, and only when one comes back does it mark
 * itself opened, hide the closed chest and display the reward. Reset closes it again for a new
 * round.
 */
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
public class ChestUI : MonoBehaviour
{
    public ChestRoomUI _chestRoom;
    
    protected ScriptableObject _reward;
    protected bool _opened = false;
    [SerializeField]
    protected GameObject _Highlight;
    [SerializeField]
    protected GameObject _Chest;
    [SerializeField]
    protected Text _amountText;
    [SerializeField]
    protected Image _RewardImage;
    [SerializeField]
    protected GameObject _RewardParticle;

    public virtual void ChestClick()
    {
        // An opened chest ignores clicks, so it gives at most one reward per round.
        if (_opened)
            return;

        _reward = _chestRoom.GetNextReward(transform.position);

        if (_reward != null)
        {
            _opened = true;
            _Chest.SetActive(false);
            DisplayReward(_reward);
        }
    }

    protected virtual void DisplayReward(ScriptableObject reward)
    {   
       
    }

    internal void Reset()
    {
        _Chest.SetActive(true);
        _opened = false;
        _RewardImage.gameObject.SetActive(false);
        _RewardParticle.gameObject.SetActive(false);
    }
}
