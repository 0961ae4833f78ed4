// Stand-in for the EasyTouch touch library (HedgehogTeam): the gesture events the game subscribes
// to, raised by whoever plays the player's finger (the host or a test) through Raise*.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public partial class Gesture
    {
        public int fingerIndex;
        public int touchCount = 1;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public partial class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;
        public static event SwipeHandler On_Swipe;

        public static void RaiseTouchStart(Gesture g) => On_TouchStart?.Invoke(g);
        public static void RaiseSwipe(Gesture g) => On_Swipe?.Invoke(g);
        public static void RaiseTouchUp(Gesture g) => On_TouchUp?.Invoke(g);
        /// <summary>Drops every subscriber (a fresh engine in tests).</summary>
        public static void Clear() { On_TouchStart = null; On_TouchUp = null; On_Swipe = null; }
    }
}
