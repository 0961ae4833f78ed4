/*
 * A serializable UnityEvent that carries one bool, so it can be set up in the Inspector.
 */
using UnityEngine.Events;

namespace TalraTia.Tech.Buttons {
  [System.Serializable]
  public class UnityEventBool : UnityEvent<bool> {
  }
}
