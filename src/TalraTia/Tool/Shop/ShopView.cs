/*
 * The shop screen: a page per subcategory in its paged scroll rect. Show and Hide also open and
 * close the screen's panel.
 */
using System.Runtime.CompilerServices;
using TalraTia.Tech;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class ShopView : View<ShopView> {
    public PagedScrollRect scrollRect;
    public GameObject panel;

    public override void Show([CallerFilePath] string callerFilePath = "") {
      panel.SetActive(true);
      base.Show(callerFilePath);
    }

    public override void Hide() {
      panel.SetActive(false);
      base.Hide();
    }
  }
}
