// Stand-in for EasyTouch's touch-down event (a finger held on the screen), raised by the host or a test.
namespace HedgehogTeam.EasyTouch
{
    public partial class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public static event TouchDownHandler On_TouchDown;
        public static void RaiseTouchDown(Gesture g) => On_TouchDown?.Invoke(g);
    }
}
