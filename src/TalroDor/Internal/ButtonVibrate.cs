/*
 * Toggles haptics through a persisted bool, copies it into HapticHelper.vibrationEnabled, and
 * shows the vibration marks only while it is enabled. Outside the editor, Awake destroys the
 * parent on devices without vibration support.
 */
using UnityEngine;
using UnityEngine.Events;
using MoreMountains.NiceVibrations;
using Debug = UnityEngine.Debug;

namespace TalroDor.Internal
{
	public class ButtonVibrate : GridTopLeftElement
	{
		public GameObject phone;
		public GameObject vibrateLeft;
		public GameObject vibrateRight;
		[SerializeField] GlobalPlayerPrefsBool vibrationEnabled;

		public GameObject parent;

		private void Awake()
		{
			if (!SystemInfo.supportsVibration && !Application.isEditor)
			{
				Destroy(parent);
			}

			HapticHelper.vibrationEnabled = vibrationEnabled.value;
		}


		private void UpdateState()
		{
			vibrationEnabled.value = !vibrationEnabled.value;
			SetVisibility();
			
			HapticHelper.vibrationEnabled = vibrationEnabled.value;
		}

		public void SetVisibility()
		{
			vibrateLeft.gameObject.SetActive(vibrationEnabled.value);
			vibrateRight.gameObject.SetActive(vibrationEnabled.value);
		}


		void Start()
		{
			SetVisibility();
			// Unlike the check in Awake, this one has no editor exception, so this object is
			// destroyed wherever vibration is unsupported.
			if (!SystemInfo.supportsVibration)
			{
				Destroy(gameObject);
			}
		}

		public void OnClicked()
		{
			UpdateState();
		}
	}
}
