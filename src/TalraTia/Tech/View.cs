/*
 * A singleton panel shown and hidden through its CanvasGroup. Show/Hide set the visible state,
 * make the group interactive or not and raise OnShow/OnHide; Update fades the group's alpha
 * toward the visible state.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TalraTia.Tech {
  public abstract class View<S> : SingletonMB<S> where S : MonoBehaviour {
    public CanvasGroup m_Group;
    public float fadeDuration = 0.2f;
    protected bool m_Visible;

    public event Action OnShow;
    public event Action OnHide;

    public virtual void Show([CallerFilePath] string callerFilePath = "") {
      m_Visible = true;
      SetInteractable(true);
      OnShow?.Invoke();
    }

    public virtual void Hide() {
      m_Visible = false;
      SetInteractable(false);
      OnHide?.Invoke();
    }

    private void SetInteractable(bool value) {
      if (m_Group == null) {
        return;
      }

      m_Group.interactable = value;
      m_Group.blocksRaycasts = value;
    }

    protected virtual void Update() {
      if (m_Group == null) {
        return;
      }

      float target = m_Visible ? 1f : 0f;
      m_Group.alpha = fadeDuration > 0f
        ? Mathf.MoveTowards(m_Group.alpha, target, Time.unscaledDeltaTime / fadeDuration)
        : target;
    }
  }
}
