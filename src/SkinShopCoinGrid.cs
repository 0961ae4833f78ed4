/*
 * Shop grid for skins bought with coins. Refresh shows the next random-skin cost and the
 * rewarded-video coin gain. The buy button runs the base random unlock animation. The
 * rewarded-video button plays an ad and, when it completes, animates the coin reward toward the
 * shop's coin picture. OnOpen and OnClose start and stop that button's ad polling.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

public class SkinShopCoinGrid : SkinShopGrid
{
    public Button GemsButton;
    public TextMeshProUGUI GemsButtonCost;
    public TextMeshProUGUI RVButtonGain;

    public RVShopButton RvButton;

    int cost;

    public override void Refresh(string currentSelectedId)
    {
        base.Refresh(currentSelectedId);
        var p = InventoryManager.instance.SkinParameter;
        // The price comes from how many skins have been bought so far, not from which skin is
        // drawn.
        cost = SkinShopManager.GetNextCoinSkinCost(ChildsSkinType);
        GemsButtonCost.text = cost.ToString();

        GemsButton.interactable = true;
        RVButtonGain.text = "+" + p.RVCurrencyGain.ToString();
    }

    public void OnBuyClicked()
    {
        // isRV is false here, so the coroutine ends in CoinAnimEnd, which unlocks the drawn skin
        // through InventoryManager.
        StartCoroutine(RandomSkinUnlockAnim());
    }

    public void OnRVClicked()
    {
        if (_isAnimating)
        {
            return;
        }

        // The button is hidden before the ad so another tap cannot start a second ad. RVCallback
        // shows it again whether or not the ad completed.
        RvButton.Hide();
        MyAdsManager.Instance.playVideoAds(gameObject, string.Empty, 6, RVCallback);
    }

    private void RVCallback(bool completed)
    {
        if (completed)
        {
            int skinTransferCoin = InventoryManager.instance.SkinParameter.RVCurrencyGain;
            // This passes the button as the animation's start and the shop's coin picture as its
            // target, using the same RVCurrencyGain shown on the button.
            TalraTia.Tech.SingletonMB<OldGenericRewardAnimator>.Instance.AnimateCurrency(skinTransferCoin, 40, (RectTransform)(this.RvButton.transform), (RectTransform)SkinShopManager.Instance.CoinPicture.transform, SkinShopManager.Instance.CoinPicture.sprite, new Vector2(50, 50), false, true, null, null, 0, SkinShopManager.Instance.transform);
        }
        SkinShopManager.Instance.Refresh();
        RvButton.Show(OnRVClicked);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        RvButton.Show(OnRVClicked);
    }

    public override void OnClose()
    {
        base.OnClose();
        RvButton.Hide();
    }
}
