/*
 * A daily gift button that follows the daily reward timer. Each time update from
 * DailyRewardsInterface switches between a ready label and a countdown label and recolors the icon
 * and the exclamation mark. On start it waits until QuadaNo is initialized and build index 1 is
 * the active scene. It then opens the daily reward by itself if a reward is available, the level
 * is above 1, and this is not the first session.
 */
using System.Collections;
using TalroDor;
using TalroDor.Internal;
using AlleRen.Reward;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonGift : ButtonLeftMenu
{
    public Text textReady;
    public Text textNotReady;

    public Image imageGift;
    public Color colorAvailable = Color.red;
    public Color colorNOtAvailable = Color.black;

    public DailyRewardsInterface dailyRewardsInterface;

    private bool firstOpen = true;

    private bool QuadaNoIsInit => QuadaNo.isInit;

    private void OnEnable()
    {
        firstOpen = PlayerPrefsX.GetBool("ButtonGift first open", true);

        // Removing the handler before adding it keeps a single subscription, even when the object
        // is enabled many times.
        dailyRewardsInterface.onTimeUpdated -= OnTimeUpdated;
        dailyRewardsInterface.onTimeUpdated += OnTimeUpdated;
    }

    IEnumerator Start()
    {
        // Checks once per frame; if either condition never becomes true, the automatic-open check
        // never runs.
        while (!QuadaNoIsInit || SceneManager.GetActiveScene().buildIndex != 1)
        {
            yield return null;
        }

        if (firstOpen == false)
        {
            if (dailyRewardsInterface.isRewardAvailable && GlobalVariables.currentLevel > 1)
            {
                OnClicked();
            }
        }
    }
    
    void OnTimeUpdated(string s)
    {
        textNotReady.text = s;
        if (dailyRewardsInterface.isRewardAvailable)
        {
            textReady.gameObject.SetActive(true);
            textNotReady.gameObject.SetActive(false);

            imageGift.color = colorAvailable;
            textReady.color = colorAvailable;

            exclamationIcon.SetActive(true);
        }
        else
        {
            textReady.gameObject.SetActive(false);
            textNotReady.gameObject.SetActive(true);
            imageGift.color = colorNOtAvailable;
            textNotReady.color = colorNOtAvailable;

            exclamationIcon.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (dailyRewardsInterface)
        {
            dailyRewardsInterface.onTimeUpdated -= OnTimeUpdated;
        }
    }

    private void OnDestroy()
    {
        if (dailyRewardsInterface)
        {
            dailyRewardsInterface.onTimeUpdated -= OnTimeUpdated;
        }
    }

    private void OnApplicationQuit()
    {
        // The first-open flag is only cleared on quit, so the automatic opening can happen only in
        // later sessions.
        PlayerPrefsX.SetBool("ButtonGift first open", false);
        PlayerPrefs.Save();
    }

    public override void OnClicked()
    {
        Debug.Log("2020--------ButtonGift-");
        RewardManager.OpenDailyReward(0.15f);
    }
}
