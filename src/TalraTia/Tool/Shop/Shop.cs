/*
 * The skins shop: the skin worn in each shop category, and a random skin of the catalogue
 * (Resources "Data") for an opponent, an uncollected skin of a sub-category (the daily reward's
 * skin day), and how many of the chest room's skins are collected.
 */
using System.Collections.Generic;
using TalraTia.Tech;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class Shop : SingletonMB<Shop> {
    public Dictionary<CategoryData, Skin> currentlyUsedSkins = new Dictionary<CategoryData, Skin>();

    public List<Skin> chestRoomSkins = new List<Skin>();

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
