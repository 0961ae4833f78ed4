/*
 * Keeps a rewarded-video shop button disabled until DalmevanSauce reports a video. Show stores the
 * click callback and starts polling every half second. The first successful poll stops the polling
 * and enables the button and its optional light. Hide stops polling and disables both.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RVShopButton : MonoBehaviour
{
    public Button ClickButton;
    public GameObject Light;

    private System.Action _onClickCallback;
    public void Show(System.Action OnClickAction)
    {
        _onClickCallback = OnClickAction;
        InvokeRepeating("CheckForVideo", 0f, 0.5f);
    }

    public void Hide()
    {
        CancelInvoke("CheckForVideo");
        ClickButton.interactable = false;
        if(Light != null)
        {
            Light.SetActive(false);
        }
    }

    private void CheckForVideo()
    {
        if (!DalmevanSauce.IsRewardedVideoAvailable())
        {
            return;
        }
        CancelInvoke("CheckForVideo");
        ClickButton.interactable = true;
        if(Light != null)
        {
            Light.SetActive(true);
        }
    }

    public void OnClick()
    {
        _onClickCallback?.Invoke();
    }
}
