/*
 * Holds joystick tuning as a ScriptableObject asset. Both serialization callbacks clamp
 * joystickRadius and dragRadius into [0.001, 1] and keep deadRadius at or below joystickRadius.
 * This keeps the divisor joystickSize - deadSize in the interface's speed formula from going
 * negative.
 */
using UnityEngine;


namespace TalroDor.Internal {
	[CreateAssetMenu(fileName = "Joystick Settings", menuName = "AA/Joystick Settings")]
	public class AAJoystickSettings : ScriptableObject, ISerializationCallbackReceiver {

		public float canvasGroupAlpha;

		public void OnBeforeSerialize() {

			if(joystickRadius <= 0) {
				joystickRadius = 0.001f;
			} else if(joystickRadius > 1) {
				joystickRadius = 1;
			}
			if(dragRadius <= 0) {
				dragRadius = 0.001f;
			} else if(dragRadius > 1) {
				dragRadius = 1;
			}



			if(joystickRadius <= 0) {

				joystickRadius = 0;
				return;
			}

			if(deadRadius > joystickRadius) {
				// Pulls deadRadius just under the joystick radius: joystickRadius 0.05 with
				// deadRadius 0.08 becomes 0.049; equal values are left as they are.
				deadRadius = joystickRadius - 0.001f;
			}
		}

		public void OnAfterDeserialize() {
			if(joystickRadius <= 0) {
				joystickRadius = 0.001f;
			} else if(joystickRadius > 1) {
				joystickRadius = 1;
			}


			if(dragRadius <= 0) {
				dragRadius = 0.001f;
			} else if(dragRadius > 1) {
				dragRadius = 1;
			}




			if(joystickRadius <= 0) {

				joystickRadius = 0;
				return;
			}

			if(deadRadius > joystickRadius) {
				deadRadius = joystickRadius - 0.001f;
			}




		}
		[SerializeField]
		public JOYSTICK_MODE joystickMode = JOYSTICK_MODE.DRAG;

		/// <summary>
		/// Radii are fractions of the canvas reference height, as used by UpdateJoystickSize.
		/// </summary>
		[Range(0.001f, 1)]
		[SerializeField]
		public float joystickRadius = 0.055f;
		[Range(0.001f, 1)]
		[SerializeField]
		public float thumbRadius = 0.5825f;

		[Range(0f, 1)]
		[SerializeField]
		public float dragRadius = 0.135f;
		[Range(0f, 1)]
		[SerializeField]
		public float deadRadius = 0.02f;


		[Range(0.1f, 1)]
		[SerializeField]
		public float joysticklerp = 1f;
		[Range(0.1f, 1)]
		[SerializeField]
		public float dragLerp = 1f;
		[Range(0.0f, 1)]
		[SerializeField]
		public float swipeLerp = 1f;

		[SerializeField]
		public float swipeCoef = 1f;
		[SerializeField]
		public float swipeMaxSpeed = 10;

	}
}
