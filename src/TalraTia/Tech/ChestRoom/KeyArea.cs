/*
 * Manages the row of key icons. SetKeys turns disabled icons back on and spawns new ones, UseAKey
 * disables the last enabled icon, and IsAKeyAvailable reports whether any icon is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tech.ChestRoom {
  public class KeyArea : MonoBehaviour {
    public KeyVisual keyPrefab;
    private List<KeyVisual> keys = new List<KeyVisual>();

    public void SetKeys(int _numberOfKey) {
      // Existing icons are reused first, and each one, re-enabled or already on, counts against the
      // request; the method stops as soon as the request reaches zero.
      for (int _i = 0; _i < keys.Count; _i++) {
        if (_numberOfKey > 0) {
          keys[_i].CanBeEnable();
          _numberOfKey--;
        }
        else {
          return;
        }
      }

      // With no existing keys, a request of 3 spawns 3 enabled icons.
      for (int _i = _numberOfKey; _i > 0; _i--) {
        KeyVisual _key = Instantiate(keyPrefab, transform);
        keys.Add(_key);
        _key.Enable();
      }
    }

    public bool UseAKey() {
      if (!IsAKeyAvailable()) {
        return false;
      }

      // Scanning from the end means keys are spent right to left.
      for (int i = keys.Count - 1; i >= 0; i--) {
        if (keys[i].CanBeDisable()) {
          return true;
        }
      }

      return false;
    }

    public bool IsAKeyAvailable() {
      for (int i = 0; i < keys.Count; i++) {
        if (keys[i].isKeyEnable) {
          return true;
        }
      }

      return false;
    }
  }
}
