/*
 * Shows the time left until an end date as hh:mm:ss and raises OnCountdownEnded once when it is
 * reached. SetEndDate starts a new countdown.
 */
using System;
using TMPro;
using UnityEngine;

namespace TalraTia.Tech.Times {
  public class UICountdown : MonoBehaviour {
    public TextMeshProUGUI text;
    private DateTime endDate;
    private bool running;

    public event Action OnCountdownEnded;

    public void SetEndDate(DateTime _endDate) {
      endDate = _endDate;
      running = true;
    }

    private void Update() {
      if (!running) {
        return;
      }

      TimeSpan left = endDate - DateTime.Now;
      if (left <= TimeSpan.Zero) {
        left = TimeSpan.Zero;
        running = false;
      }

      if (text != null) {
        text.text = $"{(int) left.TotalHours:00}:{left.Minutes:00}:{left.Seconds:00}";
      }

      if (!running) {
        OnCountdownEnded?.Invoke();
      }
    }
  }
}
