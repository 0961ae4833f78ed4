/*
 * A button that plays a rewarded video when pressed and passes whether it was watched to the end
 * to onRVCompleted.
 */
namespace TalraTia.Tech.Buttons {
  public class ButtonRV : ButtonStandard {
    public UnityEventBool onRVCompleted = new UnityEventBool();

    public void ShowRewardedVideo() {
      MyAdsManager.Instance.playVideoAds(gameObject, "", 0, _completed => onRVCompleted.Invoke(_completed));
    }
  }
}
