/*
 * Shows the level-success panel. Setup applies the PanelSuccessSettings colours and angle to the
 * bandeau and the reward ray image. OnSuccess counts the win in the base class and, unless
 * AutoSpawnSuccess is false, schedules ShowSuccessPanel after the configured delay.
 * ShowSuccessPanel animates the panel in, then shows either the coin-collect container or the
 * next-level button, calls the Java method fullVideo on the current Android activity, and can
 * reveal the reset button.
 */
using UnityEngine;
using DG.Tweening;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.UI;

namespace TalroDor.Internal.UI
{
    public class UIPanelSuccess : UIPanelLevelEndInterface
    {
        private MenuManagerSettings settings => MenuManagerSettings.instance;
        RewardManagerSettings rewardManagerSettings => RewardManagerSettings.instance;
        PanelSuccessSettings panelSuccessSettings => PanelSuccessSettings.instance;

        public UIButtonReset uiButtonReset;
        [SerializeField] GlobalBool useRewardManager = null;
        [SerializeField] GlobalBool useResetButton = null;
        public UICollectRewardContainer uiCollectRewardContainer = null;
        /// <summary>
        /// Not serialized, so it always starts true from its initializer. Set it to false to call
        /// ShowSuccessPanel by hand instead.
        /// </summary>
        [System.NonSerialized] public bool AutoSpawnSuccess = true;

        public override void Setup()
        {
            base.Setup();
            uiBandeau.imagePanel.color = panelSuccessSettings.panelSuccessMainColor;
            uiBandeau.imagePanelBorder.color = panelSuccessSettings.panelSuccessBorderColor;
            uiBandeau.text.color = panelSuccessSettings.panelSuccessTextColor;
            uiBandeau.transform.eulerAngles = panelSuccessSettings.anglePanelSuccess * Vector3.forward;
            uiCollectRewardContainer.imageRadialRayon.color = panelSuccessSettings.panelSuccessRaduialRayonColor;
        }
        public override void OnSuccess()
        {
            base.OnSuccess();
            if (!AutoSpawnSuccess)
                return;
            DOVirtual.DelayedCall(panelSuccessSettings.delay, ShowSuccessPanel);
        }
        public void ShowSuccessPanel()
        {
            DoAnimPanel();
            // All four conditions must hold: coins enabled in settings, the useRewardManager flag,
            // coins granted on completion, and a positive earned amount.
            if (rewardManagerSettings.useCoins && useRewardManager.value && rewardManagerSettings.giveCoinsWhenLevelCompleted && RewardManager.GetCoinsEarned() > 0)
            {
                // gameWinTime was already incremented in OnSuccess, so the 2nd and 4th wins make
                // this call and the 1st and 3rd do not.
                if (UIPanelLevelEndInterface.gameWinTime % 2 == 0)
                    using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        activity.Call<string>("fullVideo", 0);

                uiCollectRewardContainer.gameObject.SetActive(true);
                uiCollectRewardContainer.Show();
                buttonNextLevel.gameObject.SetActive(false);
            }
            else
            {
                uiCollectRewardContainer.gameObject.SetActive(false);
                // The parent is activated too, because an inactive parent would keep the button
                // hidden. The reset button below follows the same rule.
                buttonNextLevel.transform.parent.gameObject.SetActive(true);

                buttonNextLevel.gameObject.SetActive(true);

                // Outside the coin branch, every success makes this call.
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    activity.Call<string>("fullVideo", 0);
            }

            if (useResetButton.value)
            {
                uiButtonReset.transform.parent.gameObject.SetActive(true);
                uiButtonReset.gameObject.SetActive(true);
                uiButtonReset.Show();
            }
        }
    }
}
