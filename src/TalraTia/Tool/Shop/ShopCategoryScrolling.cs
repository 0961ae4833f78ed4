/*
 * Keeps the category tab bar in step with the shop's pages. OnPageChanged moves the highlight,
 * sets which arrows can be pressed and recolours the labels. Arrow and tab clicks become page
 * requests on ShopView's scroll rect, counted from the last index stored by OnPageChanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;

namespace TalraTia.Tool.Shop {

public class ShopCategoryScrolling: SingletonMB<ShopCategoryScrolling> {
  public RectTransform CategorySelection;
  public List<RectTransform> CategoryPositions;
  public List<TextMeshProUGUI> CategoryTexts;
  public Color InactiveTextColor;

  public Button RightButton;
  public Button LeftButton;

  Tween _moveTween;
  int _currentIndex;

  public void OnPageChanged(int categoryIndex, bool instant) {
    _currentIndex = categoryIndex;

    // Stops a running slide so an old tween can't pull the highlight away from the new target or
    // override an instant jump.
    if (_moveTween != null && _moveTween.active) _moveTween.Kill();
    // Clamps to the last slot, so 5 with four positions gives 3, while _currentIndex keeps the
    // unclamped 5.
    var index = Mathf.Min(CategoryPositions.Count - 1, categoryIndex);

    if (instant) {
      CategorySelection.transform.position = CategoryPositions[index].transform.position;
    } else {
      _moveTween = CategorySelection.transform
          .DOPath(new[] {CategoryPositions[index].transform.position}, .2f)
      ;
    }
    RightButton.interactable = index < CategoryPositions.Count - 1;
    LeftButton.interactable = index != 0;

    for (var i = 0; i < CategoryTexts.Count; i++) {
      CategoryTexts[i].color = i == index ? Color.white : InactiveTextColor;
    }
  }

  public void OnLeftArrowClicked() {
    // Steps from the stored index, which may be unclamped.
    ShopView.Instance.scrollRect.ChangePage(_currentIndex - 1, false);
  }

  public void OnRightArrowClicked() {
    ShopView.Instance.scrollRect.ChangePage(_currentIndex + 1, false);
  }

  public void OnCategoryClicked(int index) {
    ShopView.Instance.scrollRect.ChangePage(index, false);
  }
}

}
