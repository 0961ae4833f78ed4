/*
 * A category of the skins shop (the key of the skin worn in it).
 */
using UnityEngine;

namespace TalraTia.Tool.Shop {
  public class CategoryData : ScriptableObject {
  }
}
