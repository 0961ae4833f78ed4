/*
 * Finds items and packs of the catalogue (Resources "Data") by id; IsInitialized once loaded.
 */
using System;
using System.Linq;
using UnityEngine;

namespace TalraTia.Tech.Items {
  public class ItemManager : SingletonMB<ItemManager> {
    private Item[] items;
    private Pack[] packs;

    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Before this Awake runs both arrays are null, so GetItem and GetPack need it to have run.
    /// </summary>
    private void Awake() {
      items = Resources.LoadAll<Item>("Data");
      packs = Resources.LoadAll<Pack>("Data");
      IsInitialized = true;
    }

    public Item GetItem(int id) {
      // First match in load order, or null when no item has that id; a duplicate id hides the
      // later assets.
      return items.FirstOrDefault(x => x.id == id);
    }

    public Pack GetPack(int id) {
      return packs.FirstOrDefault(x => x.id == id);
    }

    public Pack GetPack(Func<Pack, bool> predicate) {
      return packs.FirstOrDefault(predicate);
    }
  }
}
