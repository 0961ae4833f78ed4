/*
 * The skins of the catalogue (Resources "Data"). SelectSkin tells the subscribers of
 * OnSkinSelected (the player swapping its body) which skin is now worn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TalraTia.Tech.Items {
  public class SkinManager : SingletonMB<SkinManager> {
    private List<Skin> skins;

    public event Action<Skin> OnSkinSelected;

    private List<Skin> Skins => skins ??= Resources.LoadAll<Skin>("Data").ToList();

    public Skin GetSkin(Func<Skin, bool> predicate) {
      return Skins.FirstOrDefault(predicate);
    }

    public void SelectSkin(Skin skin) {
      OnSkinSelected?.Invoke(skin);
    }

    public void CollectAllSkins() {
      foreach (Skin skin in Skins) {
        skin.Collect(1);
      }
    }
  }
}
