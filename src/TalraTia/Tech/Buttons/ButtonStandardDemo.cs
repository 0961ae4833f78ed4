/*
 * Logs a message whenever its ButtonStandard is clicked. It subscribes in OnEnable and
 * unsubscribes in OnDisable, so a disabled demo receives no clicks.
 */
using UnityEngine;

namespace TalraTia.Tech.Buttons {
  public class ButtonStandardDemo : MonoBehaviour {
    public ButtonStandard buttonStandard;

    private void OnEnable() {
      if (buttonStandard != null) {
        buttonStandard.OnClicked += OnButtonClick;
      }
    }

    private void OnDisable() {
      if (buttonStandard != null) {
        buttonStandard.OnClicked -= OnButtonClick;
      }
    }

    private void OnButtonClick() {
      Debug.Log("Button Standard has been pressed");
    }
  }
}
