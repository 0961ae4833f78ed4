/*
 * Declares the empty HapticTypes class, which has no members or behavior.
 */
namespace TalraTia.Tech.Buttons {
  public class HapticTypes {
  }
}
