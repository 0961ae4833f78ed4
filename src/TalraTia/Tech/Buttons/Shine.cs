/*
 * The shine that sweeps over a button: its animation plays while Animated(true) and holds still
 * after Animated(false).
 */
using UnityEngine;

namespace TalraTia.Tech.Buttons {
  public class Shine : MonoBehaviour {
    public Animator animator;

    public void Animated(bool _state) {
      animator.speed = _state ? 1f : 0f;
    }
  }
}
