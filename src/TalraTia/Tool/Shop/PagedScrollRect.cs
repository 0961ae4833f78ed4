/*
 * A scroll rect that shows one page at a time: ChangePage clamps the index to the pages there
 * are, shows that page redrawn, and moves the category tabs (ShopCategoryScrolling) to it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class PagedScrollRect : MonoBehaviour {
    public List<ShopPage> pages = new List<ShopPage>();

    public int CurrentPage { get; private set; }

    public void ChangePage(int index, bool instant) {
      CurrentPage = Mathf.Clamp(index, 0, pages.Count - 1);
      for (int i = 0; i < pages.Count; i++) {
        pages[i].gameObject.SetActive(i == CurrentPage);
      }

      pages[CurrentPage].Refresh();
      ShopCategoryScrolling.Instance.OnPageChanged(CurrentPage, instant);
    }
  }
}
