/*
 * A rewarded-video button with a countdown that makes the button non-interactable once the delay
 * ends. The countdown starts on enable when a video is already available, or later when one
 * finishes loading.
 */
using UnityEngine;
using TalraTia.Tech.Times;

namespace TalraTia.Tech.Buttons {
  public class ButtonRVDelayed : ButtonRV {
    public Delay delay;

    protected void OnEnable() {
      if (delay == null) {
        return;
      }

      if (delay.delay > 0f) {
        if (DalmevanSauce.IsRewardedVideoAvailable()) {
          delay.StartCountdown();
          delay.DelayEnded -= OnDelayEnded;
          delay.DelayEnded += OnDelayEnded;
        }
        return;
      }
      
      // A zero or negative delay hides the delay's object and never starts the countdown.
      delay.gameObject.SetActive(false);
    }

    protected void OnDisable() {
      if (delay == null) {
        return;
      }

      delay.ResetCountdown();
      delay.DelayEnded -= OnDelayEnded;
    }

    protected override void OnRewardedVideoLoadComplete(bool isLoaded) {
      base.OnRewardedVideoLoadComplete(isLoaded);
      if (isLoaded && delay != null) {
        delay.StartCountdown();
        delay.DelayEnded -= OnDelayEnded;
        delay.DelayEnded += OnDelayEnded;
      }
    }

    private void OnDelayEnded(Timer _timer) {
      if (button == null) {
        return;
      }

      button.interactable = false;
    }
  }
}
