/*
 * Plays press and release animations for a ButtonHandler. On press it stops the idle loop, fires
 * "Pressed" and pauses the shine. On release it fires "Released", restores the loop setting and
 * resumes the shine. The handlers attach in Start and detach in OnDestroy.
 */
using UnityEngine;

namespace TalraTia.Tech.Buttons {
  public class ButtonAnimation : MonoBehaviour {
    public ButtonHandler buttonHandler;
    public Animator animator;
    public Shine shine;
    public bool loop;

    public void Start() {
      if (buttonHandler != null) {
        buttonHandler.OnDown += Pressed;
        buttonHandler.OnUp += Released;
      }

      if (animator != null) {
        animator.SetBool("Loop", loop);
      }
    }

    private void Pressed() {
      animator.SetBool("Loop", false);
      animator.SetTrigger("Pressed");
      shine.Animated(false);
    }

    private void Released() {
      animator.SetTrigger("Released");
      animator.SetBool("Loop", loop);
      shine.Animated(true);
    }

    private void OnDestroy() {
      if (buttonHandler == null) {
        return;
      }
      
      buttonHandler.OnDown -= Pressed;
      buttonHandler.OnUp -= Released;
    }
  }
}
