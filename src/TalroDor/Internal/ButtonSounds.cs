/*
 * Toggles game sound and saves the choice under SoundsIsOn, which defaults to off. UpdateState
 * shows the matching icon and pushes the value to QuadaNo.SOUNDS_ON.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TalroDor.Internal
{
	public class ButtonSounds : GridTopLeftElement
	{
		public bool isOn = false;
		public UnityEngine.GameObject buttonIsOn;
		public UnityEngine.GameObject buttonIsOff;


		void Start()
		{
			isOn = PlayerPrefsX.GetBool("SoundsIsOn", false);
			UpdateState();
		}


		public void OnClicked()
		{
			isOn = !isOn;
			PlayerPrefsX.SetBool("SoundsIsOn", isOn);
			UpdateState();
		}

		public void UpdateState()
		{
			buttonIsOn.SetActive(isOn);
			buttonIsOff.SetActive(!isOn);
			QuadaNo.SOUNDS_ON = isOn;
		}
	}
}
