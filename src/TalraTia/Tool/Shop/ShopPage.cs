/*
 * A page of the shop screen: a subcategory of a category, its skins each marked when collected,
 * and the price of its next purchase when it is paid in a currency.
 */
using TalraTia.Tech.Items;
using TMPro;

namespace TalraTia.Tool.Shop {
  public class ShopPage : PaymentPicker {
    public CategoryData category;
    public SubCategorySkinData subCategory;
    public TextMeshProUGUI skinsText;

    public void Refresh() {
      if (subCategory.payment is PaymentCurrency paymentCurrency) {
        Display(paymentCurrency);
      }

      skinsText.text = string.Join(", ", subCategory.skins.ConvertAll(skin => skin.name + (skin.IsCollected ? " (owned)" : "")));
    }
  }
}
