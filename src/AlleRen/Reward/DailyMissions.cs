/*
 * Groups three DailyChallenge rows into one mission set, linked to the following set through
 * nextMission. The set counts as done only when all three challenges are both done and claimed.
 * Setting isDone writes that same value into both flags of every challenge. Init binds each
 * unfinished challenge's counter to the game event that matches its mission type.
 */
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AlleRen.Reward {
public class DailyMissions : MonoBehaviour
{
    public DailyChallengeManager manager;
    [SerializeField] bool _isDone;
    
    public bool isDone { 
        get {
            _isDone = (dailyChallenge1.isDone && dailyChallenge1.isClaimed) && (dailyChallenge2.isDone && dailyChallenge2.isClaimed) && (dailyChallenge3.isDone && dailyChallenge3.isClaimed);
            return _isDone;
        }
        set {
            // Setting false clears every flag and restarts the set; setting true marks everything
            // as done and claimed.
            _isDone = value;
            dailyChallenge1.isDone = value;            
            dailyChallenge1.isClaimed = value;            
            dailyChallenge2.isDone = value;            
            dailyChallenge2.isClaimed = value;            
            dailyChallenge3.isDone = value;            
            dailyChallenge3.isClaimed = value;            
        }
         
    }
    public DailyMissions nextMission;

    public DailyChallenge dailyChallenge1;
    public DailyChallenge dailyChallenge2;
    public DailyChallenge dailyChallenge3;

    public void Init () {
        InitDailyChallenge(dailyChallenge1);
        InitDailyChallenge(dailyChallenge2);
        InitDailyChallenge(dailyChallenge3);
    }

    /// <summary>
    /// Unhooks all three counters, so further events stop adding progress.
    /// </summary>
    public void AllChallengesAreDone () {
        dailyChallenge1.myEvent.RemoveListener(dailyChallenge1.MyEventCallback);
        dailyChallenge2.myEvent.RemoveListener(dailyChallenge2.MyEventCallback);
        dailyChallenge3.myEvent.RemoveListener(dailyChallenge3.MyEventCallback);
    }

    void InitDailyChallenge (DailyChallenge d) {
        MISSION_TYPE _type = d.MISSION_TYPE;
        UnityEvent _myEvent = null;
        if (_type == MISSION_TYPE.PLAY_XXX_LEVELS) {
            _myEvent = SloMoEvents.onLevelSuccess;
        }
        else if (_type == MISSION_TYPE.UNLOCK_XXX_SKINS) {
            _myEvent = SloMoEvents.onUnlockSkin;
        }
        else if (_type == MISSION_TYPE.UNLOCK_XXX_CHOREOGRAPHY) {
            _myEvent = SloMoEvents.onUnlockChoreography;
        }
        // Removing the listener before adding it keeps repeated Init calls from stacking a second
        // one.
        if (d.myEvent != null) {
            d.myEvent.RemoveListener(d.MyEventCallback);
        }
        // Finished challenges are left with no listener, so their count stops rising.
        if (d.isDone == false) {
            d.myEvent = _myEvent;
            d.myEvent.AddListener(d.MyEventCallback);
        }
    }
}

}
