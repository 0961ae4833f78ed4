/*
 * An upgrade panel shown before a run starts and hidden once the game starts. Awake removes the
 * panel when its button list does not match the IncrementalInk A/B flag, or when useUpgradeManager
 * is off. Show subscribes to rewarded-video load completion and then refreshes every button and
 * the incremental view, except on level 1, where the group stays disabled. ONRvAvailable repeats
 * that refresh once a video loads, then unsubscribes itself. Game start, OnUpgrade and OnDisable
 * close the panel or drop the subscription.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.DrawClimber;
using Dalmevan.Sauce.Internal.Ads;

namespace TalroDor.Internal
{
    public class UpgradeManager : UIPanelContainer
    {
        [SerializeField] GlobalBool useUpgradeManager;
        [SerializeField] GlobalBool gameHasStarted;
        [SerializeField] List<UpgradeButton> buttons;
        [SerializeField] IncrementalPanelView IncrementalPanelView;
        private void Awake()
        {
            // The panel goes when IncrementalInk is on and there are buttons, or when the flag is
            // off or uninitialised and there are none. For example, isInit true, IncrementalInk
            // true and 3 buttons remove it.
            if ((ABTestHandler.isInit && ABTestHandler.instance.IncrementalInk && buttons.Count != 0 )
                || ((!ABTestHandler.isInit || !ABTestHandler.instance.IncrementalInk) && buttons.Count == 0))
            {
                // Outside play mode nothing is destroyed, but the rest of Awake is still skipped.
                if (Application.isPlaying)
                {
                    DestroyImmediate(gameObject);
                }
                return;
            }
            if (!useUpgradeManager.Get())
            {
                Destroy(gameObject);
                return;
            }

            foreach (var item in buttons)
            {
                item.gameObject.SetActive(true);
            }
            if(IncrementalPanelView != null) IncrementalPanelView.gameObject.SetActive(true);
            SUtil.DisableCG(canvasGroup);
        }

        public void OnGameManagerStarted()
        {
            Show();
        }
        private void ONRvAvailable(bool available)
        {
            if (!available)
            {
                return;
            }
            // The handler drops itself on the first load reported as available, so later loads no
            // longer refresh the panel.
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            // Once the game has started, the panel is left hidden and only the subscription is
            // dropped.
            if (!gameHasStarted.value)
            {
                if (CurrentLevel.instance.currentLevel == 1)
                {
                    SUtil.DisableCG(canvasGroup);
                    return;
                }
                SUtil.EnableCG(canvasGroup);
                foreach (var item in buttons)
                {
                    item.UpdateButtonDatas();
                }
                if (IncrementalPanelView != null ) IncrementalPanelView.Refresh();
            }
            else
            {
                DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            }
        }
        public override void Show()
        {
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            // Removing the handler before adding it keeps at most one subscription, however many
            // times Show runs.
            DalmevanAds.OnRewardedVideoLoadComplete += ONRvAvailable;
            base.Show();
            // On level 1 the group is disabled again right after base.Show enabled it, so the
            // canvas is on but the panel is not shown.
            if (CurrentLevel.instance.currentLevel == 1)
            {
                SUtil.DisableCG(canvasGroup);
                return;
            }
            SUtil.EnableCG(canvasGroup);
            foreach (var item in buttons)
            {
                item.UpdateButtonDatas();
            }
            if (IncrementalPanelView != null) IncrementalPanelView.Refresh();
        }
        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
            {
                Hide();
                SUtil.DisableCG(canvasGroup);
                DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            }
        }

        /// <summary>
        /// The group stays disabled after an upgrade; of the shown methods,
        /// OnAnimCamUpgradeCompleted is the one that enables it again.
        /// </summary>
        public void OnUpgrade(string _name)
        {
            SUtil.DisableCG(canvasGroup);
        }

        public void OnAnimCamUpgradeCompleted()
        {
            // If the game started while the upgrade animation played, the panel is hidden instead
            // of refreshed.
            if (gameHasStarted.value)
            {
                OnGameStarted(true);
                return;
            }
            SUtil.EnableCG(canvasGroup);
            foreach (var item in buttons)
            {
                item.UpdateButtonDatas();
            }
            if (IncrementalPanelView != null) IncrementalPanelView.Refresh();

        }
        private void OnDisable()
        {
            // Unsubscribing here keeps the ads event from calling back into a disabled or
            // destroyed panel.
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
        }
    }
}
