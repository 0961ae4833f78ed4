/*
 * A timer driven by the frame loop. Start runs it for its duration: each frame it adds the frame
 * time and raises Ticked; at the end a looping timer raises Looped and starts a new period, any
 * other raises Stopped and stops. Stop halts it without an event, Unbind drops every handler and
 * Dispose does both. Timer(duration) loops (a clock); Timer() runs once per Start(duration).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Times {
  public class Timer : IDisposable {
    public float duration;
    public bool loop;
    public float elapsed { get; private set; }
    public bool IsRunning { get; private set; }

    public float PastNormalized => duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;

    public event Action<Timer> Ticked;
    public event Action<Timer> Looped;
    public event Action<Timer> Stopped;

    public Timer() : this(0f, false) { }

    public Timer(float duration, bool loop = true) {
      this.duration = duration;
      this.loop = loop;
    }

    public void Start() {
      elapsed = 0f;
      if (!IsRunning) {
        IsRunning = true;
        TimerRunner.Add(this);
      }
    }

    public void Start(float duration) {
      this.duration = duration;
      Start();
    }

    public void Stop() {
      if (IsRunning) {
        IsRunning = false;
        TimerRunner.Remove(this);
      }
    }

    public void Unbind() {
      Ticked = null;
      Looped = null;
      Stopped = null;
    }

    public void Dispose() {
      Stop();
      Unbind();
    }

    internal void Tick(float deltaTime) {
      elapsed += deltaTime;
      if (elapsed < duration) {
        Ticked?.Invoke(this);
        return;
      }

      if (loop && duration > 0f) {
        Ticked?.Invoke(this);
        elapsed -= duration;
        Looped?.Invoke(this);
        return;
      }

      elapsed = duration;
      Ticked?.Invoke(this);
      Stop();
      Stopped?.Invoke(this);
    }

    /// <summary>
    /// Hidden object that ticks the running timers once a frame.
    /// </summary>
    private class TimerRunner : MonoBehaviour {
      private static TimerRunner runner;
      private readonly List<Timer> timers = new List<Timer>();

      public static void Add(Timer timer) {
        if (runner == null) {
          var go = new GameObject("Timers");
          DontDestroyOnLoad(go);
          runner = go.AddComponent<TimerRunner>();
        }

        runner.timers.Add(timer);
      }

      public static void Remove(Timer timer) {
        if (runner != null) {
          runner.timers.Remove(timer);
        }
      }

      private void Update() {
        foreach (Timer timer in timers.ToArray()) {
          if (timer.IsRunning) {
            timer.Tick(Time.deltaTime);
          }
        }
      }
    }
  }
}
