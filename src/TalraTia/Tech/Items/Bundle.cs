/*
 * A pack sold in the shop.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "Bundle", menuName = "TalraTia/Items/Bundle")]
  public class Bundle : Pack {
  }
}
