/*
 * The skins shop: its catalogue (the one set in the scene, else the first ShopData under
 * Resources "Data"), the skin worn in each category (saved in BinaryPrefs by category name),
 * the shop screen opened on a category, purchases, a random skin of the catalogue for an
 * opponent, and how many of the chest room's skins are collected.
 * RequestPurchase buys in the subcategory of the shown page: when a skin is left to collect and
 * the subcategory's payment is paid, the skin is collected and worn in the page's category.
 */
using System.Collections.Generic;
using System.Linq;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class Shop : SingletonMB<Shop> {
    public ShopData shopData;

    public Dictionary<CategoryData, Skin> currentlyUsedSkins = new Dictionary<CategoryData, Skin>();

    public List<Skin> chestRoomSkins = new List<Skin>();

    public bool IsInitialized { get; private set; }

    private static string UsedSkinKey(CategoryData category) => "Shop_UsedSkin_" + category.name;

    private void Awake() {
      if (shopData == null) {
        shopData = Resources.LoadAll<ShopData>("Data").FirstOrDefault();
      }

      if (shopData == null) {
        return;
      }

      foreach (CategoryData category in shopData.categories) {
        int skinId = BinaryPrefs.GetInt(UsedSkinKey(category), int.MinValue);
        Skin skin = SkinManager.Instance.GetSkin(x => x.id == skinId && x.IsCollected);
        if (skin != null) {
          currentlyUsedSkins[category] = skin;
        }
      }

      IsInitialized = true;
    }

    public void ShowCategory(CategoryData category) {
      PagedScrollRect scrollRect = ShopView.Instance.scrollRect;
      ShopView.Instance.Show();
      scrollRect.ChangePage(scrollRect.pages.FindIndex(page => page.category == category), true);
    }

    public void RequestPurchase() {
      PagedScrollRect scrollRect = ShopView.Instance.scrollRect;
      ShopPage page = scrollRect.pages[scrollRect.CurrentPage];
      Skin skin = GetSkin(page.subCategory);
      if (skin != null && page.subCategory.payment.Purchase()) {
        skin.Collect(1);
        UseSkin(page.category, skin);
      }

      page.Refresh();
    }

    private void UseSkin(CategoryData category, Skin skin) {
      currentlyUsedSkins[category] = skin;
      BinaryPrefs.SetInt(UsedSkinKey(category), skin.id);
      BinaryPrefs.ForceSave();
      SkinManager.Instance.SelectSkin(skin);
    }

    public void UnBuyEverySkins(bool forceSave) {
      foreach (CategoryData category in shopData.categories) {
        BinaryPrefs.DeleteKey(UsedSkinKey(category));
        foreach (SubCategoryData subCategory in category.subCategories) {
          subCategory.DoOnAllItems(item => (item as Skin)?.UnCollect());
        }
      }

      currentlyUsedSkins.Clear();
      if (forceSave) {
        BinaryPrefs.ForceSave();
      }
    }

    public int ChestRoomSkinsUnlocked(out int maxSkins) {
      maxSkins = chestRoomSkins.Count;
      return chestRoomSkins.FindAll(skin => skin.IsCollected).Count;
    }

    public Skin GetSkin(SubCategorySkinData subCategory) {
      return subCategory == null ? null : subCategory.skins.Find(skin => skin != null && !skin.IsCollected);
    }

    public Skin GetRandomSkin() {
      Skin[] skins = Resources.LoadAll<Skin>("Data");
      return skins.Length == 0 ? null : skins[Random.Range(0, skins.Length)];
    }
  }
}
