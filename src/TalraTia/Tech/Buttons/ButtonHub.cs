/*
 * Switches between named groups of buttons. Show hides the current group's buttons and activates
 * those of the group with the given name, and Hide deactivates the current group.
 * GetCurrentStateButtons hands out the active group's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.Buttons {
  public class ButtonHub : MonoBehaviour {
    public List<State> states;

    private State curState;

    public void ShowRandom() {
      Show(states.GetRandomValue().name);
    }
    
    public void Show(string stateName) {
      if (states == null || states.Count == 0) {
        return;
      }

      // Find returns the first match, so with duplicate names the first group wins; an unknown
      // name leaves the current group shown.
      State _state = states.Find(x => x.name == stateName);
      if (_state == null) {
        return;
      }
      
      curState?.Hide();
      curState = _state;
      curState?.Show();
    }

    public void Hide() {
      if (states == null || states.Count == 0) {
        return;
      }
      
      curState?.Hide();
      curState = null;
    }

    public List<ButtonHandler> GetCurrentStateButtons() {
      // Returns the stored list itself, not a copy; with no group shown, it returns a new empty
      // list.
      return curState == null 
        ? new List<ButtonHandler> { } 
        : curState.buttonHandlers;
    }
  }

  [Serializable]
  public class State {
    public string name;
    public List<ButtonHandler> buttonHandlers;

    public void Show() {
      foreach (ButtonHandler buttonHandler in buttonHandlers) {
        if (buttonHandler == null) {
          continue;
        }

        buttonHandler.gameObject.SetActive(true);
      }
    }

    public void Hide() {
      foreach (ButtonHandler buttonHandler in buttonHandlers) {
        if (buttonHandler == null) {
          continue;
        }

        buttonHandler.gameObject.SetActive(false);
      }
    }
  }
}
