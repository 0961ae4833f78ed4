/*
 * A standard button that starts its Delay countdown on enable when the delay is above zero, and
 * resets it on disable.
 */
using TalraTia.Tech.Times;

namespace TalraTia.Tech.Buttons {
  public class ButtonDelayed : ButtonStandard {
    public Delay delay;

    protected virtual void OnEnable() {
      if (delay != null && delay.delay > 0f) {
        delay.StartCountdown();
      }
    }

    protected virtual void OnDisable() {
      if (delay == null) {
        return;
      }

      delay.ResetCountdown();
    }
  }
}
