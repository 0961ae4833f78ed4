// Stand-in for EasyTouch's touch-down event (a finger held on the screen), which the game subscribes to; nothing raises it.
namespace HedgehogTeam.EasyTouch
{
    public partial class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public static event TouchDownHandler On_TouchDown;
    }
}
