/*
 * Holds a reference to a NotificationHelper and a static instance slot. It offers static entry
 * points for resetting notifications and for scheduling them after an hours, minutes and seconds
 * delay, the general one also taking title, body and subtitle text.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.Internal {
    public class NotifAndDailyRewardHelper : MonoBehaviour {

        public NotificationHelper notificationHelper;

        public static NotifAndDailyRewardHelper instance;

        IEnumerator DODailyReward() {
            yield break;
        }

        public static void ResetAllNotifications() {
        }
        public static void ScheduleNotif(int hours, int minutes, int seconds, string _Title, string _Body, string _subtitle) {
        }
        public static void ScheduleNotifWheelOfFortune(int hours, int minutes, int seconds) {
        }
        private void OnApplicationPause(bool pauseStatus) {
        }
    }
}
