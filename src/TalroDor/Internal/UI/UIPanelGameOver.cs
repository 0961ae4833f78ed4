/*
 * Drives the game-over end panel. Setup recolours and tilts the shared bandeau from
 * PanelGameOverSettings, and OnGameOver plays the base panel animation after a configured delay.
 * GameOverWhy shows or hides an explanatory tutorial box. The canShowContinue flag lets the
 * continue popup open only once per game-over animation.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.UI;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Game;
using DG.Tweening;

namespace TalroDor.Internal.UI
{
    public class UIPanelGameOver : UIPanelLevelEndInterface
    {
        PanelGameOverSettings panelGameOverSettings => PanelGameOverSettings.instance;
        public ContinueScreen continueScreen;
        public UITutoContainer tutoGameOver;

        public bool canShowContinue;
        public override void Awake()
        {
            base.Awake();
            tutoGameOver.gameObject.SetActive(false);
            canShowContinue = true;
        }
        /// <summary>
        /// When the gate is closed, the callback is still invoked with false, so the caller always
        /// gets an answer. The null-conditional call tolerates a null callback.
        /// </summary>
        public void ShowPopupContinue(UnityEngine.Events.UnityAction<bool> onRewardedVideoSuccess)
        {
            if(!canShowContinue)
            {
                onRewardedVideoSuccess?.Invoke(false);
                return;
            }
            canShowContinue = false;
            continueScreen.ShowPopupContinue(onRewardedVideoSuccess);
        }
        public override void Setup()
        {
            base.Setup();
            uiBandeau.imagePanel.color = panelGameOverSettings.panelGameOverMainColor;
            uiBandeau.imagePanelBorder.color = panelGameOverSettings.panelGameOverBorderColor;
            uiBandeau.text.color = panelGameOverSettings.panelGameOverTextColor;
            uiBandeau.transform.eulerAngles = panelGameOverSettings.anglePanelGameOVer * Vector3.forward;
        }
        public override void OnGameOver()
        {
            Debug.Log("2020-----TalroDor.Internal.UI---UIPanelGameOver-");
            // The flag is reopened inside the delayed callback rather than at once. A popup
            // already used therefore stays blocked until the panel actually animates in.
            DOVirtual.DelayedCall(panelGameOverSettings.delay, () =>
            {
                DoAnimPanel();
                canShowContinue = true;
            });
        }

        public void GameOverWhy(string s)
        {
            // Null or empty text hides the box, and any other text shows it with that text. Both
            // branches do nothing if tutoGameOver is unassigned.
            if (string.IsNullOrEmpty(s))
            {
                {
                    if (tutoGameOver)
                        tutoGameOver.gameObject.SetActive(false);
                }
                return;
            }
            {
                if (tutoGameOver)
                {
                    tutoGameOver.gameObject.SetActive(true);
                    tutoGameOver.SetText(s);
                }
            }
        }
    }
}
