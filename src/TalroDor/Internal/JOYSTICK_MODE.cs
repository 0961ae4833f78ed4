/*
 * How the joystick follows the finger: DRAG pulls its centre behind a finger gone past the drag
 * radius; SWIPE speeds with the finger's recent move.
 */
namespace TalroDor.Internal
{
    public enum JOYSTICK_MODE { DRAG, SWIPE }
}
