/*
 * Base for buttons that turn pointer click, down and up events into C# events, firing each only
 * while the Button is interactable. A press also plays a medium haptic.
 */
using TalroDor.Internal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TalraTia.Tech.Buttons {
  [RequireComponent(typeof(Button))]
  public abstract class ButtonHandler : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {
    public delegate void ButtonEvent();
    public event ButtonEvent OnClicked;
    public event ButtonEvent OnDown;
    public event ButtonEvent OnUp;
    /// <summary>
    /// Must be assigned, because every pointer handler reads button.interactable.
    /// </summary>
    public Button button;

    public virtual void OnPointerClick(PointerEventData _event) {
      if (button.interactable) {
        OnClicked?.Invoke();
      }
    }

    public virtual void OnPointerDown(PointerEventData _event) {
      if (button.interactable) {
        OnDown?.Invoke();
        HapticHelper.MediumImpact();
      }
    }

    public virtual void OnPointerUp(PointerEventData _event) {
      if (button.interactable) {
        OnUp?.Invoke();
      }
    }
  }
}
