/*
 * A level pickup that shows either a key or one of the letters b, o, n, u and s. The first trigger
 * contact records a reward and plays a fly-out tween, then hides the object. ShowLetter turns
 * keyRenderer off, and OnTriggerEnter uses that disabled renderer to tell the two cases apart. A
 * letter saves bonus flags, while a visible key adds one to ChestRoomManager's key total and counts
 * as the level's key for ChestRoomKeysManager, whose saved total KeysManager then takes.
 */
using System;
using TalroDor;
using DG.Tweening;
using UnityEngine;

public class KeyObject3DInGame : MonoBehaviour
{
    public Renderer keyRenderer;
    public GameObject keyGO, bGO, oGO, nGO, uGO, sGO;
    public bool isTriggered;
    public string _s;

    public void ShowKey()
    {
        bGO.gameObject.SetActive(false);
        oGO.gameObject.SetActive(false);
        nGO.gameObject.SetActive(false);
        uGO.gameObject.SetActive(false);
        sGO.gameObject.SetActive(false);

        keyGO.gameObject.SetActive(true);
    }

    public void ShowLetter(string s)
    {
        gameObject.SetActive(true);
        keyRenderer.gameObject.SetActive(true);
        keyRenderer.enabled = false;

        _s = s;

        bGO.gameObject.SetActive(false);
        oGO.gameObject.SetActive(false);
        nGO.gameObject.SetActive(false);
        uGO.gameObject.SetActive(false);
        sGO.gameObject.SetActive(false);

        if (s == "b")
        {
            bGO.SetActive(true);
        }

        if (s == "o")
        {
            oGO.SetActive(true);
        }

        if (s == "n")
        {
            nGO.SetActive(true);
        }

        if (s == "u")
        {
            uGO.SetActive(true);
        }

        if (s == "s")
        {
            sGO.SetActive(true);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The flag stops further contacts from giving the reward again, and turning off the
        // collider stops new trigger events.
        if (isTriggered) return;
        isTriggered = true;
        
        GetComponent<Collider>().enabled = false;
        
        GlobalVariables.keyAlreadyUnlocked = true;

        if (!keyRenderer.enabled)
        {
            PlayerPrefsX.SetBool("SHOW_BONUS", true);
            // Example: for letter "b" this sets BONUS_B together with SHOW_BONUS.
            PlayerPrefsX.SetBool("BONUS_" + _s.ToUpper(), true);
        }
        else
        {
            ChestRoomManager.instance.totalKetToUse++;
            TalraTia.Tech.ChestRoom.ChestRoomKeysManager.Instance.ComputeKeyCollected(TalroDor.Internal.Settings.CurrentLevel.instance.currentLevel - 1);
            KeysManager.Instance.ComputeKeyCollected();
        }
        TalroDor.Internal.HapticHelper.Success();

        // Moves to world z of -3 while growing by 4 on each axis on top of the current scale.
        // After that it shrinks to zero over 0.3 s and deactivates itself.
        transform.DOMoveZ(-3, 0.5f);
        transform.DOScale(4, 0.5f).SetRelative().OnComplete(() =>
        {
            transform.DOScale(0, 0.3f).OnComplete(() => { gameObject.SetActive(false); });

        });
    }
}
