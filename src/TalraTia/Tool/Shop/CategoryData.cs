/*
 * A category of the skins shop (the key of the skin worn in it): its subcategories.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class CategoryData : ScriptableObject {
    public List<SubCategoryData> subCategories = new List<SubCategoryData>();
  }
}
