/*
 * A button that plays a rewarded video through the SDK when clicked and reports its result (true
 * when watched to the end) through onRewardedVideoCompleted, which the scene wires to whoever pays
 * the reward. The button is interactable while a video is loaded.
 */
using Dalmevan.Sauce.Internal.Ads;

namespace TalraTia.Tech.Buttons {
  public class ButtonRV : ButtonHandler {
    public UnityEventBool onRewardedVideoCompleted;

    protected virtual void Awake() {
      button.onClick.AddListener(ShowRewardedVideo);
      DalmevanAds.OnRewardedVideoLoadComplete += OnRewardedVideoLoadComplete;
    }

    protected virtual void OnDestroy() {
      DalmevanAds.OnRewardedVideoLoadComplete -= OnRewardedVideoLoadComplete;
    }

    protected virtual void OnRewardedVideoLoadComplete(bool isLoaded) {
      button.interactable = isLoaded;
    }

    public void ShowRewardedVideo() {
      DalmevanSauce.ShowRewardedVideo(onRewardedVideoCompleted.Invoke);
    }
  }
}
