/*
 * A shop sub-category asset (skins or bundles): its id and payment come from the server record,
 * and DoOnAllItems passes each of its items to a callback.
 */
using System;
using System.Linq;
using TalraTia.Tech.Items;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public abstract class SubCategoryData : ScriptableObject {
    public int id;
    public Payment payment;

    protected virtual void Reset() {
      id = 0;
    }

    public abstract void DoOnAllItems(Action<Item> _action);

    public virtual void Initialize(SubCategoryServer subCategoryServer) {
      id = subCategoryServer.id;
      payment = Resources.LoadAll<Payment>("Data").FirstOrDefault(x => x.id == subCategoryServer.paymentId);
    }
  }
}
