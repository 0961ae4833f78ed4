/*
 * Shows a chest's reward overlay. Set fills its text, sprite and color, and Open fires the
 * animator's "Open" trigger. OnOpened waits 0.01 s and then raises the shared
 * OnTriggerItemAnimator event.
 */
using System;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TalraTia.Tech.ChestRoom.ChestRoom;

namespace TalraTia.Tech.ChestRoom {
  public class ChestHidder : MonoBehaviour {
    public Animator animator;
    public TextMeshProUGUI text;
    public Image image;

    private const string open = "Open";
    private const float delayItemAnimator = 0.01f;

    public void Set(string _text, Sprite _sprite, Color _color) {
      text.text = _text;
      image.sprite = _sprite;
      image.color = _color;
    }

    public void Open() {
      animator.SetTrigger(open);
    }

    public void OnOpened() {
      WaitBeforeItemAnimator();
    }
    
    /// <summary>
    /// This is async void, so OnOpened returns at once and the event fires after the delay.
    /// </summary>
    private async void WaitBeforeItemAnimator() {
      await Task.Delay(TimeSpan.FromSeconds(delayItemAnimator));
      OnTriggerItemAnimator?.Invoke();
    }
  }
}
