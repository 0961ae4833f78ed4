/*
 * Raises the shared OnAskForReward event whenever ReadyToHide is called, and holds no state.
 */
using static TalraTia.Tech.ChestRoom.ChestRoom;

namespace TalraTia.Tech.ChestRoom {
  public class ChestAnimationTrigger : UnityEngine.MonoBehaviour {
    public void ReadyToHide() {
      OnAskForReward.Invoke();
    }
  }
}
