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
    }

    public void OnClick()
    {
        _onClickCallback?.Invoke();
    }
}
