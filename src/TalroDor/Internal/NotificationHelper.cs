using System;
using System.Collections;
using TalroDor.Internal.Settings;
using UnityEngine;

namespace TalroDor.Internal {

    public class NotificationHelper : MonoBehaviour {

        public QuadaNoSettings settings;
        public bool isDailyReward;

        public bool remoteConfigCallbackDone;
        public bool activate_notification {
            get {
                return settings.activateNotification;
            }
        }

        private int notifCount;

        public void ActivateNotif() {
        }

        private void CancelAllNotification() {
        }

        public static bool alreadyAskForNotif {
            get {
                return PlayerPrefsX.GetBool("alreadyAskForNotif", false);
            }
            set {
                PlayerPrefsX.SetBool("alreadyAskForNotif", value);
            }
        }
        // Start is called before the first frame update
        void Start() {
        }

        public DateTime GetNextDay(int day) {
            DateTime today = DateTime.Now;
            // Create a new DateTime at the start of today
            DateTime tomorrowStart = new DateTime(today.Year, today.Month, today.Day, 0, 0, 0);
            // Add the delay so that the notification demanded arrive with a little
            // time after the start of the day
            tomorrowStart = tomorrowStart.AddDays(day);
            tomorrowStart = tomorrowStart.AddHours(19f);

            return tomorrowStart;
        }

        public void DOStart() {
        }

        private IEnumerator AskForNotif() {
            yield break;
        }

        private void ResetAppBadgeIcon() {
        }

        private void RegisterForNotif() {
        }
        private void ScheduleNotification() {
        }

        private void SheduleNotificationDay(int day) {
        }
    }
}
