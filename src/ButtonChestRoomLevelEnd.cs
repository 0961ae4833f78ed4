/*
 * Shows a button that keeps a callback; a click hides the button and passes that callback to
 * RewardManager.OpenChestRoom.
 */
using System;
using AlleRen.Reward;
using UnityEngine;

public class ButtonChestRoomLevelEnd : MonoBehaviour
{
    public Action callback;
    public void OpenButton(Action _callback)
    {
        callback = _callback;
        gameObject.SetActive(true);
    }


    public void OnClicked()
    {
        gameObject.SetActive(false);
        RewardManager.OpenChestRoom(callback);
    }
}
