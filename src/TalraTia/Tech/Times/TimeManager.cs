/*
 * Counts sessions and days, kept in BinaryPrefs. Each launch (the first Instance) is one session:
 * SessionCount rises; on a new calendar day DayCount rises and DailySessionCount starts again at
 * 1, else DailySessionCount rises. IncreaseDayCount moves to the next day as if a new day had
 * begun with this session; ResetValues forgets everything.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace TalraTia.Tech.Times {
  public class TimeManager : SingletonMB<TimeManager> {
    private const string SessionCountKey = "TimeManager_SessionCount";
    private const string DailySessionCountKey = "TimeManager_DailySessionCount";
    private const string DayCountKey = "TimeManager_DayCount";
    private const string LastDayKey = "TimeManager_LastDay";

    public int SessionCount => BinaryPrefs.GetInt(SessionCountKey);
    public int DailySessionCount => BinaryPrefs.GetInt(DailySessionCountKey);
    public int DayCount => BinaryPrefs.GetInt(DayCountKey);

    private static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    private void Awake() {
      if (Instance != this) {
        Destroy(this);
        return;
      }

      BinaryPrefs.SetInt(SessionCountKey, SessionCount + 1);
      if (BinaryPrefs.GetString(LastDayKey, "") != Today) {
        StartNewDay();
      } else {
        BinaryPrefs.SetInt(DailySessionCountKey, DailySessionCount + 1);
      }

      BinaryPrefs.ForceSave();
    }

    private static void StartNewDay() {
      BinaryPrefs.SetString(LastDayKey, Today);
      BinaryPrefs.SetInt(DayCountKey, BinaryPrefs.GetInt(DayCountKey) + 1);
      BinaryPrefs.SetInt(DailySessionCountKey, 1);
    }

    public static void IncreaseDayCount() {
      StartNewDay();
      BinaryPrefs.ForceSave();
    }

    public static void ResetValues() {
      BinaryPrefs.DeleteKey(SessionCountKey);
      BinaryPrefs.DeleteKey(DailySessionCountKey);
      BinaryPrefs.DeleteKey(DayCountKey);
      BinaryPrefs.DeleteKey(LastDayKey);
      BinaryPrefs.ForceSave();
    }
  }
}
