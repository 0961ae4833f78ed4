/*
 * A countdown of `delay` seconds on a Timer. StartCountdown (re)starts it, ResetCountdown stops
 * it; each frame Tick runs, and at the end EndOfCountdown raises DelayEnded. Subclasses show or
 * act on the countdown by overriding Initialize, Tick and EndOfCountdown.
 */
using System;
using UnityEngine;

namespace TalraTia.Tech.Times {
  public class Delay : MonoBehaviour {
    public float delay;
    protected bool isInitialized;
    protected Timer timer;

    public event Action<Timer> DelayEnded;

    protected virtual void Awake() {
      Initialize();
    }

    protected virtual void Initialize() {
      if (isInitialized) {
        return;
      }

      timer = new Timer(delay, false);
      timer.Ticked += Tick;
      timer.Stopped += EndOfCountdown;
      isInitialized = true;
    }

    public virtual void StartCountdown() {
      Initialize();
      timer.Start(delay);
    }

    public void ResetCountdown() {
      timer?.Stop();
    }

    protected virtual void Tick(Timer _timer) {
    }

    protected virtual void EndOfCountdown(Timer _timer) {
      DelayEnded?.Invoke(_timer);
    }

    protected virtual void OnDestroy() {
      timer?.Dispose();
    }
  }
}
