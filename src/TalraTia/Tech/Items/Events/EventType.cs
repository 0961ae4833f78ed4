/*
 * The kinds of item events (an alias in RewardManager names this type).
 */
namespace TalraTia.Tech.Items.Events {
  public enum EventType {
    Collected,
    Spent
  }
}
