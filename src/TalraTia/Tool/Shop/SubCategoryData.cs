/*
 * A shop sub-category asset (skins or bundles): its id comes from the server record, and
 * DoOnAllItems passes each of its items to a callback.
 */
using System;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public abstract class SubCategoryData : ScriptableObject {
    public int id;

    protected virtual void Reset() {
      id = 0;
    }

    public abstract void DoOnAllItems(Action<Item> _action);

    public virtual void Initialize(SubCategoryServer subCategoryServer) {
      id = subCategoryServer.id;
    }
  }
}
