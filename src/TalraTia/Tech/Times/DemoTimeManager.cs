/*
 * Demonstrates a UI countdown: it logs the end event while enabled and offers SetToNow, which sets
 * the end date to the current local time.
 */
using System;
using UnityEngine;

namespace TalraTia.Tech.Times
{
    public class DemoTimeManager : MonoBehaviour
    {
        public UICountdown uiCountdown;
        private TimeSpan delay;

        #region MonoBehaviour Callback

        void OnEnable()
        {
            uiCountdown.OnCountdownEnded += OnEnd;
        }

        void OnDisable()
        {
            uiCountdown.OnCountdownEnded -= OnEnd;
        }

        #endregion

        #region Events
        private void OnEnd()
        {
            Debug.Log("End of the Countdown");
        }
        #endregion

        #region Methods
        public void SetToNow()
        {
            uiCountdown.SetEndDate(DateTime.Now);
        }
        #endregion
    }
}
