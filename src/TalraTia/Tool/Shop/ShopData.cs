/*
 * The shop's catalogue: its categories, in the order of the shop screen's pages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  [CreateAssetMenu(fileName = "ShopData", menuName = "TalraTia/Shop/Shop Data")]
  public class ShopData : ScriptableObject {
    public List<CategoryData> categories = new List<CategoryData>();
  }
}
