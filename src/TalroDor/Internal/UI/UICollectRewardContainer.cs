/*
 * Runs the end-of-level reward panel. On Show it spins a ray image and picks between a plain claim
 * button and a rewarded-video claim button, depending on whether an ad is ready. If no ad is
 * ready, it can swap to the video button later when an ad finishes loading. Either claim path
 * hides all buttons, raises onClickedClaimCoin, and flies coin icons to targetUICoin. It then
 * opens the chest room or, if that does not open, raises the next-level event. The ad
 * load-complete subscription is removed when a button is clicked, when the panel hides or is
 * disabled, and once an ad loads.
 */
using System.Collections;
using System.Collections.Generic;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Engine;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.SOEvent;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Dalmevan.Sauce.Internal.Ads;
using TalraTia.Tech;
using TalraTia.Tech.ChestRoom;

namespace TalroDor.Internal.UI
{
    public class UICollectRewardContainer : UIPanelContainer
    {
        /// <summary>
        /// Fade length in seconds for the no-thanks button; when both this and noThanksFadeDelay
        /// are at or below zero, the button appears fully interactive at once instead of fading.
        /// </summary>
        [SerializeField] private GlobalFloat noThanksFadeDuration;
        [SerializeField] private GlobalFloat noThanksFadeDelay;
        /// <summary>
        /// Raised with 1 from the plain claim or no-thanks path and with 5 after a successful
        /// rewarded video.
        /// </summary>
        [SerializeField] private AAGameEventInt onClickedClaimCoin;
        [SerializeField] private AAGameEvent onClickedNextLevelButton;
        /// <summary>
        /// Raised once per step of the counting loop in COAnimtext.
        /// </summary>
        [SerializeField] private AAGameEvent onCollectCoin;

        public Image rewardIcon;
        public Image imageRadialRayon;
        public CanvasGroup noThanksBtn;
        public UIButtonClaim claimBtn;
        public UIButtonClaim claimRvBtn;
        public TextMeshProUGUI textCountCoins;
        public RectTransform targetUICoin;

        public void OnClickedClaimX5()
        {
            // The callback's flag reports success; on failure OnRvSuccess does nothing, so the
            // buttons stay visible and the player can choose again.
            MyAdsManager.Instance.playVideoAds(gameObject, "",0, success =>
            {
                if (success)
                {
                    OnRvSuccess(true);
                }
                else
                {
                    OnRvSuccess(false);
                }
            });
        }
        
        private void OnRvSuccess(bool isSuccess)
        {
            if (isSuccess)
            {
                DalmevanSauce.TrackCustomEvent("RV_Watched", new Dictionary<string, object>()
                    {
                        {"source", "Level_End"}
                    }
                );
                // Buttons are hidden before the count-up starts so no second claim can be made
                // while coins animate.
                DisableAllButtons();
                OnRvSuccessAnim();
            }
        }
        
        public void OnClickedClaim()
        {
            // Unsubscribing first keeps ONRvAvailable from re-showing the video claim and
            // no-thanks buttons after they are hidden here.
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            DisableAllButtons();
            onClickedClaimCoin.Raise(1);
            DOAnimCoinsUI();
        }

        public void OnClickedNoThanks()
        {
            // No-thanks leads to the same Raise(1) claim path as the plain claim button.
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            OnClickedClaim();
        }
        
        #region ONRvSuccess

        private void OnRvSuccessAnim()
        {
            // Raises 5 here, where the plain claim raises 1.
            onClickedClaimCoin.Raise(5);
            StartCoroutine(COAnimtext());
        }
        
        private IEnumerator COAnimtext()
        {
            // Waits five frames after the Raise(5) above before reading the earned count.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;

            int coinEarnTotal = RewardManager.GetCoinsEarned();
            float timeStart = Time.realtimeSinceStartup;
            // Counts from the earned total up to five times it, so the loop runs four times the
            // total: with 20 coins earned, i goes from 20 to 99, which is 80 steps.
            for (var i = RewardManager.GetCoinsEarned(); i < coinEarnTotal * 5; i++)
            {
                onCollectCoin.Raise();
                textCountCoins.SetText("<sprite=\"CoinUI\" index=0>{0}", RewardManager.GetCoinsEarned());

                // After 1.5 s of real time the loop stops yielding, so the remaining steps finish
                // in the same frame and large totals don't stall the panel.
                if (Time.realtimeSinceStartup - timeStart > 1.5f) continue;
                yield return null;
            }
            // The coin flight starts only after the count-up, and that flight in turn leads to
            // LoadNextLevel.
            DOAnimCoinsUI();
        }
        #endregion
        
        private void OnDisable()
        {
            // Stops a count-up in progress and drops the ad subscription so the handler never runs
            // on a disabled panel.
            StopAllCoroutines();
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
        }

        private void DOAnimCoinsUI()
        {
            // LoadNextLevel is passed as the callback, so level progression is driven by this coin
            // animation.
            RewardManager.SpawnUICoins(rewardIcon.rectTransform, targetUICoin, targetUICoin, LoadNextLevel, false, true);
        }
        
        private void LoadNextLevel()
        {
            // If the chest room opens, the next-level event is not raised from here.
            if (SingletonMB<ChestRoomKeysManager>.Instance.TryOpenChestRoom()) return;
            DOVirtual.DelayedCall(.5f, () =>
            {
                onClickedNextLevelButton.Raise();
            });
        }

        private void DisableAllButtons()
        {
            DisableButton(claimBtn.canvasGroup);
            DisableButton(claimRvBtn.canvasGroup);
            DisableButton(noThanksBtn);
        }

        /// <summary>
        /// Hides the group and makes it ignore clicks and raycasts while leaving its GameObject
        /// active.
        /// </summary>
        private void DisableButton(CanvasGroup c)
        {
            c.alpha = 0;
            c.interactable = false;
            c.blocksRaycasts = false;
        }
        
        public override void Show()
        {
            textCountCoins.SetText("<sprite=\"CoinUI\" index=0>{0}",RewardManager.GetCoinsEarned());
            // Killing earlier tweens and resetting to the identity rotation keeps repeated Show
            // calls from stacking spins.
            imageRadialRayon.rectTransform.DOKill();
            imageRadialRayon.rectTransform.localRotation = new Quaternion(0, 0, 0, 1);
            // One full turn every 5 s, looped forever; Incremental makes each loop continue from
            // the last angle, and SetUpdate(true) runs it on unscaled time.
            imageRadialRayon.rectTransform.DOLocalRotate(360 * Vector3.forward, 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

            // Chooses the layout from ad readiness at this moment; the else branch waits for a
            // later load through ONRvAvailable.
            if (QuadaNo.adsManager.IsReadyRewardedVideo("double_mfzs"))
            {
                claimBtn.gameObject.SetActive(false);
                claimRvBtn.gameObject.SetActive(true);
                claimRvBtn.canvasGroup.alpha = 1f;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;

                // The fade is skipped only when both delay and duration are at or below zero; a
                // zero duration with a 2 s delay still takes the fade path.
                if (noThanksFadeDuration.value <= 0 && noThanksFadeDelay.value <= 0)
                {
                    noThanksBtn.alpha = 1f;
                    noThanksBtn.blocksRaycasts = true;
                    noThanksBtn.interactable = true;
                    noThanksBtn.gameObject.SetActive(true);
                }
                else
                {
                    noThanksBtn.gameObject.SetActive(true);
                    // The button is active but transparent and unclickable until the fade
                    // completes.
                    noThanksBtn.alpha = 0f;
                    noThanksBtn.blocksRaycasts = false;
                    noThanksBtn.interactable = false;
                    noThanksBtn.DOFade(1f, noThanksFadeDuration.value).SetDelay(noThanksFadeDelay.value).OnComplete(() =>
                    {
                        noThanksBtn.alpha = 1;
                        noThanksBtn.blocksRaycasts = true;
                        noThanksBtn.interactable = true;
                    }); 
                }
            }
            else
            {
                claimBtn.gameObject.SetActive(true);
                claimBtn.canvasGroup.alpha = 1f;
                claimBtn.canvasGroup.blocksRaycasts = true;
                claimBtn.canvasGroup.interactable = true;
                
                claimRvBtn.gameObject.SetActive(false);
                noThanksBtn.gameObject.SetActive(false);
                
                // Removing before adding keeps a single subscription if Show is called again while
                // still subscribed.
                DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
                DalmevanAds.OnRewardedVideoLoadComplete += ONRvAvailable;
            }
            base.Show();
            // Scale and alpha are reset to zero after base.Show. The panel then pops in over 0.5 s
            // after a 0.2 s delay, with OutBack overshooting slightly past full size.
            transform.localScale = Vector3.zero;
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1, .5f).SetDelay(.2f);
            transform.DOScale(1, .5f).SetDelay(.2f).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Handles ad load results while only the plain claim button is up. A false result keeps
        /// the subscription and waits for the next load. A true result unsubscribes, so the swap
        /// happens once, and then sets up the same ad-ready layout as Show.
        /// </summary>
        private void ONRvAvailable(bool obj)
        {
            if (obj)
            {
                DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
                claimBtn.gameObject.SetActive(false);
                claimRvBtn.gameObject.SetActive(true);

                claimRvBtn.canvasGroup.alpha = 1f;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;

                if (noThanksFadeDuration.value <= 0 && noThanksFadeDelay.value <= 0)
                {
                    noThanksBtn.alpha = 1f;
                    noThanksBtn.blocksRaycasts = true;
                    noThanksBtn.interactable = true;
                    noThanksBtn.gameObject.SetActive(true);
                }
                else
                {
                    noThanksBtn.gameObject.SetActive(true);
                    noThanksBtn.alpha = 0f;
                    noThanksBtn.blocksRaycasts = false;
                    noThanksBtn.interactable = false;
                    noThanksBtn.DOFade(1f, noThanksFadeDuration.value).SetDelay(noThanksFadeDelay.value).OnComplete(() =>
                    {
                        noThanksBtn.alpha = 1;
                        noThanksBtn.blocksRaycasts = true;
                        noThanksBtn.interactable = true;
                    }); 
                } 
            }
        }

        public override void Hide()
        {
            DalmevanAds.OnRewardedVideoLoadComplete -= ONRvAvailable;
            
            imageRadialRayon.rectTransform.DOKill();
            // base.Hide runs only once the canvas-group animation completes.
            canvasGroup.DisableCGWithAnim(1f, () =>
            {
                base.Hide();
            });
        }
    }
}
