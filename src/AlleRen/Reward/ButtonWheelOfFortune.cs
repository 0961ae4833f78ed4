/*
 * The wheel's left button: ready once the time saved by the last spin has passed (4 hours after
 * it); the exclamation icon shows it. A click opens the wheel.
 */
using System;
using UnityEngine;

namespace AlleRen.Reward
{
    public class ButtonWheelOfFortune : ButtonLeftMenu
    {
        const string KEY = "WHEEL_OF_FORTUNE_NEXT";
        const int secondsBetweenWheels = 60 * 60 * 4;

        public bool isReady => DateTime.UtcNow.Ticks >= long.Parse(PlayerPrefs.GetString(KEY, "0"));

        public void Reset()
        {
            PlayerPrefs.SetString(KEY, DateTime.UtcNow.AddSeconds(secondsBetweenWheels).Ticks.ToString());
        }

        void Update()
        {
            if (exclamationIcon) exclamationIcon.SetActive(isReady);
        }

        public override void OnClicked()
        {
            RewardManager.OpenWheelOfFortune();
        }
    }
}
