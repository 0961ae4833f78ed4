/*
 * A concrete ButtonHandler that adds no behavior of its own.
 */
namespace TalraTia.Tech.Buttons {
  public class ButtonStandard : ButtonHandler {
  }
}
