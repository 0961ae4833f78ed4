/*
 * Shows the current local time as a long time string, refreshed by a timer that loops every
 * second. OnEnable creates a fresh timer each time, OnDisable stops it, and OnDestroy disposes of
 * it.
 */
using System;
using UnityEngine;
using TMPro;
namespace TalraTia.Tech.Times
{

    public class ActualTime : MonoBehaviour
    {
        public TextMeshProUGUI text;
        private Timer timer;

        #region MonoBehaviour Callback

        private void OnEnable()
        {
            timer = new Timer(1.0f);
            timer.Looped += NewSecond;
            timer.Start();
        }

        private void OnDisable()
        {
            timer?.Stop();
        }
        #endregion

        #region Timer Callback

        private void NewSecond(Timer _timer)
        {
            text.text = DateTime.Now.ToLongTimeString();
        }

        #endregion

        private void OnDestroy()
        {
            timer?.Dispose();
        }
    }

}
