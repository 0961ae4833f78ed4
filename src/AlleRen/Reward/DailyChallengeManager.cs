/*
 * Runs the daily-missions panel: a list of DailyMissions sets with three challenges each, of which
 * only the first set not fully claimed is shown. SHOW fades the panel in, resets every set once
 * all are finished, refreshes the shown set's rows and queues the caller's callback until the
 * player closes. Claiming pays out one done but unclaimed challenge at a time, tripled on the RV
 * path. Once all three are claimed, an all-done panel pays the set's total before the next set, or
 * the first one again, is shown. Progress and the finished-pass counter live in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using TalroDor.Internal;
using DG.Tweening;
using TalroDor.Internal.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace AlleRen.Reward {
public class DailyChallengeManager : RewardManagerElement
{
    //UI related
    public GameObject btnClose;
    public GameObject btnClaim;
    public GameObject btnClaimRV;
    public GameObject allDonePandel;
    public Text textCoinAllDone;
    public TextMeshProUGUI textCoinClaim;
    public TextMeshProUGUI textCoinClaimRV;

    
    [SerializeField] int _numOfAllDailyMissionsDoneAllDay;
    public int numOfAllDailyMissionsDoneAllDay { 
        // Defaults to 1 when nothing is saved, and goes up by one each time every set has been
        // finished.
        get { return PlayerPrefs.GetInt("numOfAllDailyMissionsDoneAllDay",1); }
        set { PlayerPrefs.SetInt("numOfAllDailyMissionsDoneAllDay", value); }
    }

    public List<DailyMissions> dailyMissions;
    /// <summary>
    /// Holds only the callback given to SHOW. It is cleared on every SHOW and CLOSE, so old
    /// callbacks do not pile up.
    /// </summary>
    private UnityEvent myEvent;

    public DailyMissions currentDailyMissions;
    /// <summary>
    /// Counts DOUpdate completions from the shown set's rows and is reset in SHOW.
    /// </summary>
    int callbackCount;

    public string GetChallengeName (MISSION_TYPE _type) {
        return AALocalizationManager.Translate(_type.ToString());
    }

    void Awake () {
        if (myEvent == null) {
            myEvent = new UnityEvent();
        }

        // Both the panel and the all-done overlay start hidden until SHOW is called.
        canvasGroup.gameObject.SetActive(false);
        allDonePandel.SetActive(false);
    }

    /// <summary>
    /// Activates the first set that is not fully claimed and rebinds its event listeners, without
    /// refreshing any row UI.
    /// </summary>
    public void  REFRESH() {
        for (int i = 0; i < dailyMissions.Count; i++)
        {
            if(!dailyMissions[i].isDone) {
                dailyMissions[i].gameObject.SetActive(true);
                dailyMissions[i].Init();
                break;
            }
        }
    }

    public void SHOW (System.Action callback, float duration = 0.15f) {
        callbackCount = 0;

        SloMoUtils.Enable(canvasGroup);

        canvasGroup.alpha = 0f;
        // The fade lasts three times the open duration, which is 0.45 s at the default of 0.15.
        canvasGroup.DOFade(1f, duration * 3f);
        this.gameObject.SetActive(true);
        base.OPEN(duration);

        if (myEvent != null) {
            myEvent.RemoveAllListeners();
        } else {
            myEvent = new UnityEvent();
        }

        // Every set is hidden first, so only the one chosen below ends up visible.
        foreach (DailyMissions daily in dailyMissions) {
            daily.gameObject.SetActive(false);
        }

        
        // When every set is fully claimed, all of them are reset and one more full pass is
        // counted. The DailyMissions isDone setter also clears each challenge's claimed flag.
        if (dailyMissions.Find(p => p.isDone == false) == null) {
            numOfAllDailyMissionsDoneAllDay++;

            for (int i = 0; i < dailyMissions.Count; i++)
            {
                dailyMissions[i].isDone = false;
                dailyMissions[i].dailyChallenge1.isDone = false;
                dailyMissions[i].dailyChallenge2.isDone = false;
                dailyMissions[i].dailyChallenge3.isDone = false;
            }
        }


        // missions
        for (int i = 0; i < dailyMissions.Count; i++)
        {
            // Only the first unfinished set is refreshed and becomes currentDailyMissions. Each of
            // its rows reports back through DOUpdateCallback.
            if(!dailyMissions[i].isDone) {
                dailyMissions[i].gameObject.SetActive(true);
                dailyMissions[i].dailyChallenge1.DOUpdate(DOUpdateCallback);
                dailyMissions[i].dailyChallenge2.DOUpdate(DOUpdateCallback);
                dailyMissions[i].dailyChallenge3.DOUpdate(DOUpdateCallback);
                currentDailyMissions = dailyMissions[i];
                break;
            }
        }
        
        // The buttons stay hidden while the bars animate; each row's completion recomputes them.
        btnClaim.SetActive(false);
        btnClaimRV.SetActive(false);
        btnClose.SetActive(false);

        // The caller's callback runs only when the player presses close.
        myEvent.AddListener(callback.Invoke);
    }

    /// <summary>
    /// Each row calls SetButtonsCloseClaimVisibility just before this, so after the first two
    /// completions the buttons are hidden again and only the third leaves them as set.
    /// </summary>
    public void DOUpdateCallback () {
        callbackCount++;
        if (callbackCount < 3) {
            btnClaim.SetActive(false);
            btnClaimRV.SetActive(false);
            btnClose.SetActive(false);
        }
    }

    Tween tweenDailayedBtnRV;

    /// <summary>
    /// The RV claim button simply mirrors whether the plain claim button is showing.
    /// </summary>
    void ActivateButtonRV () {
        if(tweenDailayedBtnRV != null) {
            tweenDailayedBtnRV.Kill();
        }
        btnClaimRV.SetActive(btnClaim.activeInHierarchy);
    }

    [ContextMenu("SetButtonsCloseClaimVisibility")]
    public void SetButtonsCloseClaimVisibility (DailyMissions d = null) {
        if(d != null) {
            currentDailyMissions = d;
        }
        btnClaim.SetActive(false);
        btnClaimRV.SetActive(false);
        btnClose.SetActive(false);
        if (currentDailyMissions.dailyChallenge1.isDone && !currentDailyMissions.dailyChallenge1.isClaimed
        || currentDailyMissions.dailyChallenge2.isDone && !currentDailyMissions.dailyChallenge2.isClaimed
        || currentDailyMissions.dailyChallenge3.isDone && !currentDailyMissions.dailyChallenge3.isClaimed) {

            btnClaim.SetActive(true);
            btnClose.SetActive(false);

            ActivateButtonRV();

            // Checks run in the order 1, 2, 3, the same as ClaimLogic, so the labels show what the
            // next claim pays, for example 50 and 150.
            if (currentDailyMissions.dailyChallenge1.isDone && !currentDailyMissions.dailyChallenge1.isClaimed) {
                textCoinClaim.SetText(currentDailyMissions.dailyChallenge1.coinsToEarn.ToString());
                textCoinClaimRV.SetText((currentDailyMissions.dailyChallenge1.coinsToEarn * 3).ToString());
            }
            else if (currentDailyMissions.dailyChallenge2.isDone && !currentDailyMissions.dailyChallenge2.isClaimed) {
                textCoinClaim.SetText(currentDailyMissions.dailyChallenge2.coinsToEarn.ToString());
                textCoinClaimRV.SetText((currentDailyMissions.dailyChallenge2.coinsToEarn * 3).ToString());
            }
            else {
                textCoinClaim.SetText(currentDailyMissions.dailyChallenge3.coinsToEarn.ToString());
                textCoinClaimRV.SetText((currentDailyMissions.dailyChallenge3.coinsToEarn * 3).ToString());
            }
            
        } else {
            btnClose.SetActive(true);
        }
    }

    /// <summary>
    /// Drops the queued callback without running it, then lets the base class close. OnClickedClose
    /// invokes the callback before reaching here.
    /// </summary>
    public override void CLOSE()
    {
        if (myEvent != null) {
            myEvent.RemoveAllListeners();
        } else {
            myEvent = new UnityEvent();
        }
        base.CLOSE();
    }

    public void OnClickedClose() {
        if(myEvent == null) {
            myEvent = new UnityEvent();
        }
        myEvent?.Invoke();
        CLOSE();
    }

    public void OnClickedClaim () {
        ClaimLogic(1);
    }

    public void OnClickedClaimRV () {
        // Goes straight to the success path, paying triple.
        ClaimRVCallback(true);
        btnClaimRV.SetActive(false);
    }

    void ClaimRVCallback (bool _success) {
        if(_success) {
            ClaimLogic(3);
        }
        btnClaimRV.SetActive(false);
    }

    /// <summary>
    /// Pays only the first done but unclaimed challenge in the order 1, 2, 3. Coins fly from its
    /// check mark, and mult times its reward is added to earnedCoins; for example, 40 coins with
    /// mult 3 adds 120. The row is then marked claimed and dimmed.
    /// </summary>
    void ClaimLogic (int mult = 1) {
        btnClaim.SetActive(false);
        btnClaimRV.SetActive(false);

        if (currentDailyMissions.dailyChallenge1.isDone && !currentDailyMissions.dailyChallenge1.isClaimed) {
            RewardManager.ShowDiamonds(true, currentDailyMissions.dailyChallenge1.imageChecked.rectTransform.position, mult * currentDailyMissions.dailyChallenge1.coinsToEarn);
            GlobalVariables.earnedCoins += mult * currentDailyMissions.dailyChallenge1.coinsToEarn;
            currentDailyMissions.dailyChallenge1.isClaimed = true;
            currentDailyMissions.dailyChallenge1.UpdateCanvasGroupVisibility();  
        }
        else if (currentDailyMissions.dailyChallenge2.isDone && !currentDailyMissions.dailyChallenge2.isClaimed) {
            RewardManager.ShowDiamonds(true, currentDailyMissions.dailyChallenge2.imageChecked.rectTransform.position, mult * currentDailyMissions.dailyChallenge2.coinsToEarn);
            GlobalVariables.earnedCoins += mult * currentDailyMissions.dailyChallenge2.coinsToEarn;
            currentDailyMissions.dailyChallenge2.isClaimed = true;
            currentDailyMissions.dailyChallenge2.UpdateCanvasGroupVisibility();
        }
        else if (currentDailyMissions.dailyChallenge3.isDone && !currentDailyMissions.dailyChallenge3.isClaimed) {
            RewardManager.ShowDiamonds(true, currentDailyMissions.dailyChallenge3.imageChecked.rectTransform.position, mult * currentDailyMissions.dailyChallenge3.coinsToEarn);
            GlobalVariables.earnedCoins += mult * currentDailyMissions.dailyChallenge3.coinsToEarn;
            currentDailyMissions.dailyChallenge3.isClaimed = true;
            currentDailyMissions.dailyChallenge3.UpdateCanvasGroupVisibility();
        }
        // Recomputes the buttons from the updated flags, so a second pending challenge keeps claim
        // visible.
        SetButtonsCloseClaimVisibility();
        // True only once all three challenges are done and claimed, which starts the all-done
        // sequence.
        if (currentDailyMissions.isDone) {
            btnClose.SetActive(false);
            currentDailyMissions.gameObject.SetActive(false);
            // Starts squashed to zero width, so the scale tween widens it after a 1 s delay.
            allDonePandel.transform.localScale = new Vector3(0f, 1f, 1f);
            allDonePandel.SetActive(true);
            // The bonus is the plain sum of the three rewards, whatever multiplier was used; 20 +
            // 30 + 50 pays 100 more.
            int _totalCoint = currentDailyMissions.dailyChallenge1.coinsToEarn + currentDailyMissions.dailyChallenge2.coinsToEarn + currentDailyMissions.dailyChallenge3.coinsToEarn;
            textCoinAllDone.text = "+"+_totalCoint;
            allDonePandel.transform.DOScale(Vector3.one, 0.3f).SetDelay(1f).OnStart(
                () => {
                    btnClose.SetActive(false);
                    allDonePandel.SetActive(false);
                    allDonePandel.SetActive(true);
                }
            ).OnUpdate(
                () => {
                    if (Time.frameCount % 30 == 0) {
                        allDonePandel.SetActive(false);
                        allDonePandel.SetActive(true);
                    }
                }
            ).OnComplete(
                () => {
                    btnClose.SetActive(false);
                    allDonePandel.SetActive(false);
                    allDonePandel.SetActive(true);
                    // The bonus coins fly from the second challenge's check mark.
                    RewardManager.ShowDiamonds(true, currentDailyMissions.dailyChallenge2.imageChecked.rectTransform.position, _totalCoint);

                    GlobalVariables.earnedCoins += _totalCoint;
                    // After 2 s the panel shrinks back to zero width, and only then is close shown
                    // and the next set brought in.
                    allDonePandel.transform.DOScale(new Vector3(0f, 1f, 1f), 0.3f).SetDelay(2f).OnComplete(
                        () => {
                            btnClose.SetActive(true);
                            allDonePandel.SetActive(false);
                            // The next set gets its listeners bound and its rows refreshed with no
                            // completion callback. currentDailyMissions moves to it when those
                            // rows finish, since each row passes its own set to
                            // SetButtonsCloseClaimVisibility.
                            if(currentDailyMissions.nextMission) {
                                currentDailyMissions.nextMission.Init();
                                currentDailyMissions.nextMission.dailyChallenge1.DOUpdate(null);
                                currentDailyMissions.nextMission.dailyChallenge2.DOUpdate(null);
                                currentDailyMissions.nextMission.dailyChallenge3.DOUpdate(null);
                                currentDailyMissions.nextMission.gameObject.SetActive(true);
                            } else {
                                // The last set in the chain restarts the whole list from the first
                                // set and counts one more full pass, the same as SHOW does.
                                for (int i = 0; i < dailyMissions.Count; i++)
                                {
                                    dailyMissions[i].isDone = false;
                                    dailyMissions[i].dailyChallenge1.isDone = false;
                                    dailyMissions[i].dailyChallenge2.isDone = false;
                                    dailyMissions[i].dailyChallenge3.isDone = false;
                                }
                                numOfAllDailyMissionsDoneAllDay++;
                                dailyMissions[0].Init();
                                dailyMissions[0].dailyChallenge1.DOUpdate(null);
                                dailyMissions[0].dailyChallenge2.DOUpdate(null);
                                dailyMissions[0].dailyChallenge3.DOUpdate(null);
                                dailyMissions[0].gameObject.SetActive(true);
                            }
                            
                        }
                    );
                }
            );
        }
        
    }
}

}
