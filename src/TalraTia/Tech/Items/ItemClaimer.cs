/*
 * A panel showing a won item: ShowItem shows its icon; the click on the button hides the panel
 * and raises OnClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalraTia.Tech.Items {
  public class ItemClaimer : MonoBehaviour {
    public Image icon;
    public Button button;

    public event Action OnClicked;

    private void Awake() {
      if (button != null) {
        button.onClick.AddListener(Claim);
      }
    }

    public void ShowItem(Item item) {
      if (icon != null) {
        icon.sprite = item.icon;
      }

      gameObject.SetActive(true);
    }

    private void Claim() {
      gameObject.SetActive(false);
      OnClicked?.Invoke();
    }
  }
}
