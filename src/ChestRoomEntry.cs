/*
 * Entry screen before the chest room: it shows the key count, and on the button press it spends
 * the keys and opens the chest room through PPChestController. When there is no controller
 * instance, it calls the close callback directly instead.
 */
using UnityEngine;
using TalraTia.Tech;
using System;
using UnityEngine.UI;
public class ChestRoomEntry : View<ChestRoomEntry>
{
    public Text KeysCountText;
    public GameObject RenderTextureCamera;
    Action _onClose;

    public void OpenView(Action onCloseCallback)
    {
        _onClose = onCloseCallback;
        // Both sides read KeysNeededToOpen, so the text always reads N/N.
        KeysCountText.text = KeysManager.Instance.KeysNeededToOpen + "/" + KeysManager.Instance.KeysNeededToOpen;
        RenderTextureCamera.SetActive(true);
        Show();
    }

    public void OnButtonClicked()
    {
        RenderTextureCamera.SetActive(false);
        KeysManager.Instance.UseKeys(KeysManager.Instance.KeysNeededToOpen);
        Hide();

        if (PPChestController.Instance != null)
        {
            PPChestController.Instance.ShowChestRoom(_onClose, null);
        }
        else
        {
            _onClose();
        }
    }
}
