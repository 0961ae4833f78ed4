/*
 * How an item flies when won: its id, the particle prefab, the flight time and the gap between
 * particles.
 */
using UnityEngine;

namespace TalraTia.Tech.Items {
  [CreateAssetMenu(fileName = "ItemAnimationData", menuName = "TalraTia/Items/Item Animation Data")]
  public class ItemAnimationData : ScriptableObject {
    public int itemId;
    public GameObject particlePrefab;
    public float duration = 0.6f;
    public float interval = 0.05f;
  }
}
