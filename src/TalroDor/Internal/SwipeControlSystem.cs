/*
 * Turns EasyTouch touches into movement events. OnGameHasStarted subscribes to touch start, touch
 * up and swipe only while the game runs, and OnDestroy removes those subscriptions. Start measures
 * how many screen pixels one world unit spans at this object's position. Each swipe delta is
 * divided by that value, so listeners receive a world-space offset.
 */
using HedgehogTeam.EasyTouch;
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal {
    public class SwipeControlSystem : MonoBehaviour {

        [Serializable]
        public class OnMoveStartHandler : UnityEvent { }
        [Serializable]
        public class OnMoveHandler : UnityEvent<Vector2> { }
        [Serializable]
        public class OnMoveEndHandler : UnityEvent { }

        [SerializeField] public OnMoveStartHandler onMoveStart;
        [SerializeField] public OnMoveHandler onMove;
        [SerializeField] public OnMoveEndHandler onMoveEnd;
        public float fingerSpeedCoef = 1f;
        new Camera camera;
        float screenToWorldCoef;
        bool gameIsStarted;
        Vector3 swipe;

        /// <summary>
        /// Removing the handlers before adding them keeps at most one registration of each, however
        /// often this is called with true.
        /// </summary>
        public void OnGameHasStarted(bool b) {

            gameIsStarted = b;
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchUp -= On_TouchUp;
            EasyTouch.On_Swipe -= OnSwipe;

            if (b) {
                EasyTouch.On_TouchStart += OnTouchStart;
                EasyTouch.On_TouchUp += On_TouchUp;
                EasyTouch.On_Swipe += OnSwipe;
            }
        }

        void Awake() {
            camera = Camera.main;
        }

        void OnDestroy() {
            EasyTouch.On_TouchStart -= OnTouchStart;
            EasyTouch.On_TouchUp -= On_TouchUp;
            EasyTouch.On_Swipe -= OnSwipe;
        }

        void Start() {
            Vector3 a = camera.WorldToScreenPoint(transform.position);
            Vector3 b = camera.WorldToScreenPoint(transform.position + new Vector3(1, 0, 0));
            // Pixels per world unit along X: if the camera shows 1 unit as 50 pixels, the
            // coefficient is 50.
            screenToWorldCoef = b.x - a.x;
        }

        void OnTouchStart(Gesture gesture) {
            onMoveStart.Invoke();
        }
        void On_TouchUp(Gesture gesture) {
            onMoveEnd.Invoke();
        }

        void OnSwipe(Gesture gesture) {
            if (!gameIsStarted) return;

            // A 100-pixel drag with a coefficient of 50 and fingerSpeedCoef 1 gives a move of 2
            // units, and Y uses the same X-derived scale.
            swipe = new Vector3(gesture.deltaPosition.x / screenToWorldCoef * fingerSpeedCoef, gesture.deltaPosition.y / screenToWorldCoef * fingerSpeedCoef, 0);
            onMove.Invoke(new Vector2(swipe.x, swipe.y));
        }
    }
}
