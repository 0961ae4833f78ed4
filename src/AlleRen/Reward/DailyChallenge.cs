/*
 * Represents one daily challenge row. It counts game events toward missionNumberTarget and keeps
 * its count, done and claimed flags in PlayerPrefs, under a key built from its object name,
 * mission type and parent set name. It also animates a fill bar. DailyMissions hooks
 * MyEventCallback to a game event, and DailyChallengeManager calls DOUpdate to refresh the row and
 * reads isDone and isClaimed to decide what can be claimed. Every property getter rereads
 * PlayerPrefs, so the serialized backing fields only mirror the last read or write.
 */
using TalroDor.Internal;
using TalroDor.Internal.Localization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AlleRen.Reward {

public class DailyChallenge : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    [SerializeField] bool _isDone;
    [SerializeField] bool _isClaimed;

    public bool isDone { 
        get {
            _isDone = PlayerPrefsX.GetBool(playerPrefName + "_is_done", false);
            return _isDone;
        }
        set {
            _isDone = value;
            PlayerPrefsX.SetBool(playerPrefName + "_is_done", _isDone);
        }
         
    }

    public bool isClaimed { 
        get {
            _isClaimed = PlayerPrefsX.GetBool(playerPrefName + "_isClaimed", false);
            return _isClaimed;
        }
        set {
            _isClaimed = value;
            PlayerPrefsX.SetBool(playerPrefName + "_isClaimed", _isClaimed);
        }
         
    }

    
    public DailyMissions dailyMissions;
    /// <summary>
    /// Looked up in the parents on every access, so the row has to sit under a
    /// DailyChallengeManager.
    /// </summary>
    public DailyChallengeManager manager { get { return GetComponentInParent<DailyChallengeManager>(); } }

    [SerializeField] int _myEventCount;
    public int myEventCount { 
        get {
            _myEventCount = PlayerPrefs.GetInt(playerPrefName, 0);
            return _myEventCount;
        }
        set {
            _myEventCount = value;
            PlayerPrefs.SetInt(playerPrefName, value);
        }
         
    }

    /// <summary>
    /// Renaming this object or its DailyMissions, or changing MISSION_TYPE, changes the key, and
    /// saved progress is then no longer found.
    /// </summary>
    public string playerPrefName { get { return name +"_"+ MISSION_TYPE.ToString() + "_myEventCount_" + dailyMissions.name; } }
    public UnityEvent myEvent;

    
    public void MyEventCallback () {
        myEventCount++;
    }
    

    //state
    public int missionNumberTarget;
    public string missionToDo;
    public int coinsToEarn;
    public MISSION_TYPE MISSION_TYPE;

    //UI
    public Text textMissionToDo;
    public Text textCoinToEan;
    public Text textProgression;
    public Image imageFillProgression;
    public Image imageChecked;
    public GameObject buttonSkip;

    public void OnClickedSkip () {
        RVCallback(true);
        buttonSkip.SetActive(false);
    }

    void RVCallback (bool _success) {
        if (_success) {
            manager.btnClose.SetActive(false);
            manager.btnClaim.SetActive(false);
            manager.btnClaimRV.SetActive(false);
            // Pushes the count well past the target. DOUpdate then clamps it back to
            // missionNumberTarget, so the bar fills completely.
            myEventCount = missionNumberTarget * 10;
            DOUpdate(manager.DOUpdateCallback);
            isDone = true;
            buttonSkip.SetActive(false);
        }
    }

    void ActivateButtonRV () {
        if (!gameObject.activeInHierarchy) {
        }
    }

    public void UpdateCanvasGroupVisibility () {
        canvasGroup.alpha = isClaimed ? 0.5f : 1f;
    }

    public void DOUpdate (System.Action callback) {
        UpdateCanvasGroupVisibility();
        buttonSkip.SetActive(false);
        missionToDo = manager.GetChallengeName(MISSION_TYPE);
        missionToDo = missionToDo.Replace("{[XXX]}", missionNumberTarget.ToString());
        textMissionToDo.text = missionToDo;
        // Clamps the stored count so the text never reads above the target; for example, 7 / 5
        // becomes 5 / 5.
        if (myEventCount > missionNumberTarget) {
            myEventCount = missionNumberTarget;
        }
        textProgression.text = myEventCount +" / "+ missionNumberTarget;
        
        imageChecked.gameObject.SetActive(false);
        textCoinToEan.gameObject.SetActive(true);
        textCoinToEan.text = coinsToEarn + "";

        if (myEventCount < missionNumberTarget) {
            isDone = false;
            ActivateButtonRV();
        }
        
        // Starts the bar from the fill saved last time, so only the new progress is animated.
        imageFillProgression.fillAmount = PlayerPrefs.GetFloat(playerPrefName + "_previousFillAmount", 0);

        float _duration = 2f;
        // The 2 s duration is scaled by the fraction still to fill. With target 5, count 3 and a
        // saved fill of 0.2, it is 2 × (0.6 − 0.2) = 0.8 s.
        _duration *= ((myEventCount * 1f) / (missionNumberTarget * 1f)) - imageFillProgression.fillAmount;
        imageFillProgression.DOFillAmount((myEventCount * 1f) / (missionNumberTarget * 1f), _duration).SetEase(Ease.Linear).OnComplete( () => {
            // Saving the reached fill is what lets the next DOUpdate start from this point.
            PlayerPrefs.SetFloat(playerPrefName + "_previousFillAmount", imageFillProgression.fillAmount);
            if (myEventCount >= missionNumberTarget) {
                isDone = true;
                textCoinToEan.gameObject.SetActive(false);
                imageChecked.gameObject.SetActive(true);
            }
            // Passing this row's set makes it the manager's current set before the buttons are
            // recomputed.
            manager.SetButtonsCloseClaimVisibility(dailyMissions);
            UpdateCanvasGroupVisibility();
            callback?.Invoke();
        });
    }

    
}

}
