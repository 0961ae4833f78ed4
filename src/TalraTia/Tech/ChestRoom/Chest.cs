/*
 * Drives one chest button. SetUp binds the click and starts the idle animation with a stagger
 * delay. A click on a closed chest raises the shared OnUseKey event with this chest, and OpenChest
 * then plays the open animation and marks the chest open. ShowContent spawns an overlay that shows
 * the reward's sprite, color and amount.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TalraTia.Tech.ChestRoom.ChestRoom;

namespace TalraTia.Tech.ChestRoom {
  public class Chest : MonoBehaviour {
    public bool isOpen;
    public ChestVisual chestVisual;
    public GameObject chestHidderBig;
    public GameObject chestHidderText;

    private ChestHidder chestHidder;
    
    private Button button;

    public void SetUp(float _delay) {
      button = GetComponent<Button>();
      if (button == null) {
        Debug.LogError("No Button component found on chest prefab " + name);
      }
      else {
        button.onClick.AddListener(OnClick);
      }

      chestVisual.SetUp(_delay);
    }

    private void OnClick() {
      if (!isOpen) {
        // The isOpen check keeps an opened chest from asking for another key.
        OnUseKey.Invoke(this);
      }
    }

    public void OpenChest() {
      // SetUp must have run first so button is set; once removed, the listener stops later clicks
      // from reaching OnClick.
      button.onClick.RemoveListener(OnClick);
      chestVisual.Open();
      isOpen = true;
    }

    public void ShowContent(Sprite _sprite, Color _color, int _amount = -1) {
      // An amount of -1 (the default) or 1 picks the big overlay; 2 or more picks the text
      // overlay.
      GameObject _chestHidder = _amount < 2 
        ? Instantiate(chestHidderBig, transform) 
        : Instantiate(chestHidderText, transform);
      
      chestHidder = _chestHidder.GetComponent<ChestHidder>();
      chestHidder.Set(_amount.ToString(), _sprite, _color);
      chestHidder.Open();
    }

    public void Clean() {
      StopAllCoroutines();
      chestVisual.Clean();
    }
  }
}
