/*
 * A pack given as a reward (daily rewards, quests).
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "Reward", menuName = "TalraTia/Items/Reward")]
  public class Reward : Pack {
  }
}
