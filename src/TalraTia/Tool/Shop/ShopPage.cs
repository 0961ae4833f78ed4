/*
 * A page of the shop screen: the skins of its category, each marked when collected, and the
 * price of the next purchase when it is paid in a currency.
 */
using System.Collections.Generic;
using TalraTia.Tech.Items;
using TMPro;

namespace TalraTia.Tool.Shop {
  public class ShopPage : PaymentPicker {
    public CategoryData category;
    public TextMeshProUGUI skinsText;

    public void Refresh() {
      var skins = new List<string>();
      foreach (SubCategoryData subCategory in category.subCategories) {
        if (subCategory.payment is PaymentCurrency paymentCurrency) {
          Display(paymentCurrency);
        }

        subCategory.DoOnAllItems(item => skins.Add(item.name + (item is Skin skin && skin.IsCollected ? " (owned)" : "")));
      }

      skinsText.text = string.Join(", ", skins);
    }
  }
}
