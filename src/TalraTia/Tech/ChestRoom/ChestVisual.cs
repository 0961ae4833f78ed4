/*
 * Animates one chest. SetUp starts an idle loop that waits a start delay, then fires the "Giggle"
 * trigger with a light haptic every timeBetweenLoop seconds until Open or Clean clears isAlive.
 * Open also plays a success haptic and the "Open" trigger.
 */
using System;
using System.Threading.Tasks;
using TalroDor.Internal;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom {
  public class ChestVisual : MonoBehaviour {
    public Animator animator;
    public float timeBetweenLoop = 2f;

    private const string open = "Open";
    private const string giggle = "Giggle";
    private bool isAlive = true;

    public void SetUp(float _delay) {
      IdleLoop(_delay);
    }

    private async void IdleLoop(float _delay) {
      await Task.Delay(TimeSpan.FromSeconds(_delay));
      
      while (isAlive) {
        await Task.Delay(TimeSpan.FromSeconds(timeBetweenLoop));
        // Unity reports a destroyed animator as null, so a loop that outlives its object skips the
        // trigger.
        if (animator != null) {
          animator.SetTrigger(giggle);
          HapticHelper.LightImpact();
        }
      }
    }

    public void Open() {
      isAlive = false;
      HapticHelper.Success();
      animator.SetTrigger(open);
    }

    public void Clean() {
      isAlive = false;
    }
  }
}
