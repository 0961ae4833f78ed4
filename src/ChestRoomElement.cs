/*
 * One chest in the chest room. Init resets it to closed with a coin value and starts an idle
 * pulse. A click spends one of the manager's keys, if any remain and the chest is not yet open,
 * then plays the opening. When the opening ends, the coins are awarded through
 * RewardManager.ShowDiamonds and the manager updates its buttons.
 */
using AlleRen.Reward;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChestRoomElement : MonoBehaviour
{
    public ChestRoomManager manager;

    public bool isClicked;
    public Image imageClose;
    public Image imageOpen;
    public int coins;
    public Text textCoin;

    private void OnDisable()
    {
        // Kills the pulse and resets the scale so the next Init starts from 1.
        this.imageClose.transform.DOKill();
        this.imageClose.transform.localScale = Vector3.one;
    }

    public void Init(int coins)
    {
        imageClose.DOKill();
        imageClose.color = Color.white;
        this.isClicked = false;
        this.gameObject.SetActive(true);
        this.coins = coins;
        this.textCoin.text = coins.ToString();
        this.textCoin.gameObject.SetActive(false);
        this.imageClose.transform.DOKill();
        this.imageClose.transform.localScale = Vector3.one;
        
        // Relative looping tweens widen X by 0.02 and narrow Y by 0.02 over 0.5 s and back, so the
        // scale moves between (1, 1) and (1.02, 0.98).
        this.imageClose.transform
         .DOScaleX(0.02f, 0.5f)
         .SetRelative(true)
         .SetLoops(-1, LoopType.Yoyo);

        this.imageClose.transform
         .DOScaleY(-0.02f, 0.5f)
         .SetRelative(true)
         .SetLoops(-1, LoopType.Yoyo);
    }

    public void OnClicked()
    { 
        // The key check comes first, so with no keys left a click leaves the chest closed and
        // unmarked.
        if(manager.totalKetToUse <= 0)
        {
            return;
        }

        if (this.isClicked)
        {            
            return;
        }
        this.isClicked = true;
        manager.totalKetToUse--;
        Animation();
    }

    public void Animation()
    {
        this.textCoin.text = coins.ToString();
        this.imageClose.transform.DOKill();
        // Grows the closed image fourfold while fading it out, revealing the coin text.
        this.imageClose.transform.DOScale(4f,0.5f);
        this.imageClose.DOFade(0f, 0.5f).OnComplete(()=> {
            RewardManager.ShowDiamonds(true, this.imageClose.rectTransform.position, this.coins, true);
            this.manager.ShowRvAndCloseButton();
        });
        this.textCoin.gameObject.SetActive(true);
    }

}
