/*
 * Shop grid whose skins are won by watching a rewarded video. The button hides itself and plays an
 * ad. A completed ad runs the base random unlock on the rewarded-video path. The button then polls
 * for the next ad again.
 */
using UnityEngine;

public class SkinShopRVGrid : SkinShopGrid
{
    public RVShopButton RvButton;

    public override void Refresh(string currentSelectedId)
    {
        base.Refresh(currentSelectedId);
    }

    public void OnRVClicked()
    {
        if (_isAnimating)
        {
            return;
        }

        RvButton.Hide();
        MyAdsManager.Instance.playVideoAds(gameObject, string.Empty, 6, RVCallback);
    }

    private void RVCallback(bool completed)
    {
        if (completed)
        {
            StartCoroutine(RandomSkinUnlockAnim(true));
        }
        // This refresh runs straight away, before the started coroutine unlocks anything. The
        // coroutine's own final Refresh shows the new skin.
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
