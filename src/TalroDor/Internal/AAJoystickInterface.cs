/*
 * Drives an on-screen joystick from EasyTouch touch events. A touch start places the base and
 * thumb under the finger and raises onMoveStart. Each swipe smooths the finger position, keeps the
 * thumb within the joystick radius and raises onMove with a direction scaled by a speed. A touch
 * up raises onMoveEnd and hides the joystick. Sizes come from the settings asset scaled by the
 * canvas reference height, and handlers only fire after EnableTouch, directly or through
 * EnableJoystick.
 */
#region Includes
using UnityEngine;
using HedgehogTeam.EasyTouch;
using UnityEngine.UI;
using UnityEngine.Events;
#endregion


namespace TalroDor.Internal
{
	[ExecuteInEditMode]
	[System.Serializable]
	public class AAJoystickInterface : MonoBehaviour
	{


		#region DeclAAations
		/// <summary>
		/// Camera depth at which Init measures the screen width in world units.
		/// </summary>
		float zDist;

		float screenWidthToWorldX = 1f;
		/// <summary>
		/// World units per screen pixel along x, applied to the swipe offset; it stays 1 until Init
		/// runs.
		/// </summary>
		float ratioScreenToWorldX = 1f;


		[SerializeField]
		AAJoystickSettings settings;

		#endregion

		#region MonoBehaviour callbacks
		/// <summary>
		/// Reads cam, which only Awake sets in play mode, so it must run after Awake. It projects
		/// the left and right screen edges at mid height and subtracts their x; for example 10
		/// world units across 1000 pixels gives a ratio of 0.01.
		/// </summary>
		public virtual void Init(float zDistance) {
			zDist = zDistance;
			screenWidthToWorldX = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight / 2f, zDist)).x - cam.ScreenToWorldPoint(new Vector3(0, cam.pixelHeight / 2f, zDist)).x;
			ratioScreenToWorldX = screenWidthToWorldX / cam.pixelWidth;
		}

		Camera cam;


		float height = 1;
		float width = 1;
		float ratioWidth = 1;
		/// <summary>
		/// Screen size in inches is pixels divided by dpi. On Android any exception from
		/// DisplayMetricsAndroid falls back to Screen. ratioWidth is width / 2.3 clamped to [2, 4]:
		/// a 6.9 inch width gives 3, and a 3 inch width gives about 1.3, raised to 2.
		/// </summary>
		public virtual void ScreenInch() {
			if(Application.platform == RuntimePlatform.Android) {
				try {
					height = DisplayMetricsAndroid.HeightPixels / Screen.dpi;
					width = DisplayMetricsAndroid.WidthPixels / Screen.dpi;
				} catch {

					height = Screen.height / Screen.dpi;
					width = Screen.width / Screen.dpi;
				}


			} else {
				height = Screen.height / Screen.dpi;
				width = Screen.width / Screen.dpi;
			}
			ratioWidth = width / 2.3f;
			if(ratioWidth < 2) ratioWidth = 2;
			if(ratioWidth > 4) ratioWidth = 4;


		}

		/// <summary>
		/// Draws the dead zone in yellow and the outer reach (joystick plus drag radius) in red at
		/// the joystick position; it needs settings, canvasScaler and rectTransform assigned.
		/// </summary>
		public virtual void OnDrawGizmos() {
			Gizmos.color = Color.yellow;
			Gizmos.DrawWireSphere(rectTransform.position, settings.deadRadius * canvasScaler.referenceResolution.y * 0.43f);
			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere(rectTransform.position, settings.joystickRadius * canvasScaler.referenceResolution.y * 0.43f + settings.dragRadius * screenSize.y * 0.43f);
		}

		/// <summary>
		/// Approaches a moving target exponentially: v estimates the target's motion over t, and
		/// the old offset decays by e^-t; t must be nonzero because v divides by it.
		/// </summary>
		public virtual Vector3 SmoothApproach(Vector3 pastPosition, Vector3 pastTargetPosition, Vector3 targetPosition, float speed) {
			float t = Time.deltaTime * speed;
			Vector3 v = (targetPosition - pastTargetPosition) / t;
			Vector3 f = pastPosition - pastTargetPosition + v;
			return targetPosition - v + f * Mathf.Exp(-t);
		}

		/// <summary>
		/// ExecuteInEditMode runs Awake in the editor too, so the setup is skipped unless playing.
		/// It stores how many screen pixels one world unit spans along x at this object's position.
		/// </summary>
		public virtual void Awake() {

			if(!Application.isPlaying) {
				return;
			}
			cam = Camera.main;
			Vector3 screenPosCenter = cam.WorldToScreenPoint(transform.position);
			Vector3 screenPosRight = cam.WorldToScreenPoint(transform.position + new Vector3(1, 0, 0));
			screenToWorldCoef = screenPosRight.x - screenPosCenter.x;
			HideJoystick();
			UpdateJoystickSize();
		}



		public virtual void UpdateJoystickSize() {
			// Orders the sides as (short, long) whatever the orientation, so dpiCoef is
			// short/long: 1080x1920 gives 0.5625.
			screenSize = new Vector2Int(Mathf.Min(Screen.width, Screen.height), Mathf.Max(Screen.width, Screen.height));
			dpiCoef = 1f * (screenSize.x / screenSize.y);
			// Radii are fractions of the canvas reference height, halved. With a height of 1920:
			// joystickRadius 0.055 gives 52.8, dragRadius 0.135 adds 129.6 for dragSize 182.4, and
			// deadRadius 0.02 gives 19.2.
			joystickSize = canvasScaler.referenceResolution.y * settings.joystickRadius * 0.5f;
			dragSize = joystickSize + (canvasScaler.referenceResolution.y * settings.dragRadius * 0.5f);
			deadSize = canvasScaler.referenceResolution.y * settings.deadRadius * 0.5f;
			rectTransform.sizeDelta = new Vector2(joystickSize * 2f, joystickSize * 2f);
			thumbRect.sizeDelta = settings.thumbRadius * rectTransform.sizeDelta;
		}

		public RectTransform rectTransform;
		float dpiCoef;

		[SerializeField]
		private RectTransform thumbRect;

		[SerializeField]
		public CanvasGroup canvasGroup;

		[SerializeField]
		public RectTransform thumbTransform;

		public virtual void HideJoystick() {
			canvasGroup.alpha = 0;
		}

		/// <summary>
		/// Only the editor uses the alpha from settings; elsewhere alpha is set to 0 while input
		/// keeps working.
		/// </summary>
		public virtual void ShowJoystick() {
			if(Application.isEditor) {
				canvasGroup.alpha = settings.canvasGroupAlpha;
				return;
			}
			canvasGroup.alpha = 0f;
		}

		public virtual void EnableJoystick(bool enable) {
			if(enable) {
				EnableTouch();
				return;
			}
			DisableTouch();
		}

		/// <summary>
		/// Unsubscribing here stops the static EasyTouch events from calling a disabled or
		/// destroyed component.
		/// </summary>
		public virtual void OnDisable() {
			if(!Application.isPlaying) {
				return;
			}
			DisableTouch();
		}

		public virtual void OnDestroy() {
			if(!Application.isPlaying) {
				return;
			}
			DisableTouch();
		}

		/// <summary>
		/// Removing the handlers first means repeated calls never stack duplicate subscriptions.
		/// </summary>
		public virtual void EnableTouch() {
			DisableTouch();
			EasyTouch.On_TouchStart += EasyTouchOnTouchStart;
			EasyTouch.On_TouchUp += EasyTouchOnTouchUp;
			EasyTouch.On_Swipe += EasyTouchOnOnSwipe;

		}

		public virtual void DisableTouch() {
			EasyTouch.On_TouchStart -= EasyTouchOnTouchStart;
			EasyTouch.On_TouchUp -= EasyTouchOnTouchUp;
			EasyTouch.On_Swipe -= EasyTouchOnOnSwipe;
		}
		#endregion


		public CanvasScaler canvasScaler;

		/// <summary>
		/// Resets the base and all three smoothed points to the finger, so smoothing starts with no
		/// lag from the previous touch.
		/// </summary>
		public virtual void EasyTouchOnTouchStart(Gesture gesture) {
			swipeDown = true;
			onMoveStart.Invoke();

			startPosition = gesture.position;
			rectTransform.position = startPosition;
			thumbTransform.position = startPosition;

			joystickPosLerp = startPosition;
			dragPosLerp = startPosition;
			swipePosLerp = startPosition;

			ShowJoystick();
		}

		public virtual void EasyTouchOnTouchUp(Gesture gesture) {
			swipeDown = false;
			onMoveEnd.Invoke();
			HideJoystick();
		}



		bool swipeDown = false;
		Vector2 joystickPos;
		Vector2 dif;
		Vector2 difNorm;
		float dist;
		float thumbDist;
		float speed;
		Vector2 joystickPosLerp;
		Vector2 dragPosLerp;
		Vector2 swipePosLerp;
		
		public virtual void EasyTouchOnOnSwipe(Gesture gesture) {
			joystickPos = gesture.position;
			// joysticklerp 1 follows the finger exactly; smaller values trail it.
			joystickPosLerp = Vector2.Lerp(joystickPosLerp, joystickPos, settings.joysticklerp);
			dif = joystickPosLerp - startPosition;
			dif *= ratioScreenToWorldX;

			dist = dif.magnitude;

			// thumbDist is the fraction 0..1 of the radius. speed is 0 inside the dead zone and
			// rises linearly to 1 at joystickSize: with 52.8 and 19.2, a distance of 36 gives
			// (36-19.2)/33.6 = 0.5.
			thumbDist = Mathf.Clamp(dist, 0, joystickSize) / joystickSize;

			speed = (Mathf.Clamp(dist, 0, joystickSize) - deadSize) / (joystickSize - deadSize);
			if(speed < 0) speed = 0;

			// Swipe mode replaces speed with the gap between a trailing point and the finger,
			// times swipeCoef and capped at swipeMaxSpeed. The trailing point then becomes the
			// base, so speed decays once the finger stops.
			if(settings.joystickMode == JOYSTICK_MODE.SWIPE) {
				speed = ((swipePosLerp - joystickPosLerp).magnitude/joystickSize) * settings.swipeCoef;
				if(speed > settings.swipeMaxSpeed) {
					speed = settings.swipeMaxSpeed;
				}
				swipePosLerp = Vector2.Lerp(swipePosLerp, joystickPosLerp, settings.swipeLerp);
				startPosition = swipePosLerp;
			} else if(settings.joystickMode == JOYSTICK_MODE.DRAG) {
				// Past dragSize the base follows the finger, aiming at a point one unit from the
				// finger toward the old base, with a factor of dragLerp * deltaTime.
				if(dist > dragSize) {
					dragPosLerp = Vector2.Lerp(dragPosLerp, joystickPosLerp + (startPosition - joystickPosLerp).normalized, settings.dragLerp * Time.deltaTime);
					startPosition = dragPosLerp;
				}
			}

			rectTransform.position = startPosition;


			difNorm = dif.normalized;
			// The thumb sits along the direction at most joystickSize from the base.
			thumbTransform.position = startPosition + (difNorm * thumbDist * joystickSize);

			// Sends the unit direction times speed; a zero offset normalizes to zero and sends
			// zero.
			onMove.Invoke(new Vector2(difNorm.x * speed, difNorm.y * speed));

		}

		/// <summary>
		/// Each handler subclasses UnityEvent with [Serializable] so it can be wired in the
		/// inspector.
		/// </summary>
		[SerializeField]
		public OnMoveStartHandler onMoveStart;
		[System.Serializable]
		public class OnMoveStartHandler : UnityEvent
		{

		}

		[SerializeField]
		public OnMoveHandler onMove;
		[System.Serializable]
		public class OnMoveHandler : UnityEvent<Vector2>
		{

		}

		[SerializeField]
		public OnMoveEndHandler onMoveEnd;
		[System.Serializable]
		public class OnMoveEndHandler : UnityEvent
		{

		}

		#region Members
		/// <summary>
		/// Base centre in screen pixels; swipe and drag modes move it each swipe.
		/// </summary>
		private Vector2 startPosition;

		/// <summary>
		/// Screen pixels per world unit along x, measured in Awake.
		/// </summary>
		float screenToWorldCoef;

		float joystickSize;
		float dragSize;
		float deadSize;
		Vector2 screenSize;

		#endregion



	}

}
