/*
 * Offers free diamonds through a button whose reward grows by 50 with each use, with the use count
 * kept in PlayerPrefs. While the button is enabled, a coroutine makes it visible and clickable on
 * every frame. A click hides the button, asks RewardManager to show the offered diamonds, then
 * raises the count. The coroutine then restarts, which shows the button again.
 */
using System.Collections;
using TalroDor;
using AlleRen.Reward;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ButtonGetFreeCoins : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public int diamondToOffer = 200;
    public TextMeshProUGUI textDiamond;

    private void OnEnable()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        UpdateDiamondToOffer();

        StartCoroutine(CheckIfRvAvailable());
    }

    void UpdateDiamondToOffer()
    {
        // Example: after three uses the stored count is 3, so the offer is 200 + 3 × 50 = 350.
        diamondToOffer = 200 + PlayerPrefs.GetInt("RV SHOWN", 0) * 50;
        textDiamond.SetText(diamondToOffer.ToString());
    }

    IEnumerator CheckIfRvAvailable()
    {
        while (true)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            yield return null;
        }
    }

    private void OnDisable()
    {
        // Stops the loop that would otherwise keep forcing the button visible every frame.
        StopAllCoroutines();
    }

    public void OnClicked()
    {
        StopAllCoroutines();

        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        OnComplete(true);
    }

    private void OnComplete(bool success)
    {
        Debug.Log("2020--------ButtonGetFreeCoins-OnComplete");
        if (success)
        {
            RewardManager.ShowDiamonds(true,canvasGroup.transform.position, diamondToOffer, false, OnCompleted);
            PlayerPrefs.SetInt("RV SHOWN", PlayerPrefs.GetInt("RV SHOWN", 0) + 1);
            UpdateDiamondToOffer();
            
        }

        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        StartCoroutine(CheckIfRvAvailable());
    }

    void OnCompleted()
    {
        UpdateDiamondToOffer();
    }
}
