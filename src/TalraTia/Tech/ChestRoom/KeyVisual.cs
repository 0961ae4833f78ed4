/*
 * Shows one key icon in an enabled or a disabled look. Enable and Disable swap the sprite, the
 * color and the fadeLight glow, and set isKeyEnable. CanBeEnable and CanBeDisable change the state
 * only when it differs, and return whether they did.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.ChestRoom {
  public class KeyVisual : MonoBehaviour {
    public Image image;
    public Sprite keyEnable;
    public Sprite keyDisable;
    public Color disableColor;
    public Image fadeLight;

    public bool isKeyEnable;

    public bool CanBeEnable() {
      if (!isKeyEnable) {
        Enable();
        return true;
      }
      return false;
    }

    public void Enable() {
      CheckImage();
      image.sprite = keyEnable;
      image.color = Color.white;
      isKeyEnable = true;
      fadeLight.enabled = true;
    }

    public bool CanBeDisable() {
      if (isKeyEnable) {
        Disable();
        return true;
      }

      return false;
    }

    public void Disable() {
      CheckImage();
      image.sprite = keyDisable;
      image.color = disableColor;
      isKeyEnable = false;
      fadeLight.enabled = false;
    }

    /// <summary>
    /// Falls back to the Image on this object when none was assigned, so image is set before first
    /// use.
    /// </summary>
    private void CheckImage() {
      if (image == null) {
        image = GetComponent<Image>();
      }
    }
  }
}
