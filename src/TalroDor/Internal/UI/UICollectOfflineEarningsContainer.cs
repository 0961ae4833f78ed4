/*
 * Computes coins earned while the app was closed and offers them in a panel with a normal claim
 * and a five-times rewarded-video claim. Awake reads or stamps the last-open time kept in
 * PlayerPrefs, and OnGameManagerHasStarted turns the elapsed time into a reward, once per session.
 * Claiming waits for the scene with build index 3, forces RewardManager's earned count to the
 * reward, starts its coin flight and stamps the current time. The panel closes when the flight's
 * callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.Settings;

namespace TalroDor.Internal.UI
{
    public class UICollectOfflineEarningsContainer : UIPanelContainer
    {
        /// <summary>
        /// The value is DateTime.ToBinary written as a decimal string.
        /// </summary>
        private const string LAST_OPEN_TIME = "LAST_OPEN_TIME";
         /// <summary>
         /// One hour in seconds; an absence of an hour or less pays nothing.
         /// </summary>
         int minTime => 3600;
         /// <summary>
         /// 48 hours in seconds; longer absences are paid as 48 hours.
         /// </summary>
         int maxTime => 172800;

        [SerializeField] private DateTime _lastOpenedTime;
        [SerializeField] private GameObject container;

        [SerializeField] GlobalInt totalCoinsEarned;
        [SerializeField] GlobalInt spendTimeInSeconds;
        [SerializeField] bool isAwake;
        [SerializeField] bool wasFirstLaunch;
        [SerializeField] string derniereDateOff;
        [SerializeField] string derniereDateComeBack;
        [SerializeField] GlobalBool useLoadingPage;
        [SerializeField] CurrentLevel _currentLevel;

        public Image rewardIcon;
        public Image imageRadialRayon;

        public UIButtonClaim claimBtn;
        public UIButtonClaim claimRvBtn;
        public TextMeshProUGUI textCountCoins;
        public RectTransform targetUICoin;
        [SerializeField] private protected AAGameEvent OnUpdateCoinEvent;
        [SerializeField] GlobalFloat VALUE_TO_USE;

        /// <summary>
        /// Static, so the check survives the panel being re-created and runs once per session.
        /// </summary>
        static bool aleadyChecked = false;
        /// <summary>
        /// Moves the stored last-open time one hour earlier, so the next computation sees an extra
        /// hour of absence. With no valid stored time, it starts from now.
        /// </summary>
        public static void Add1Hour()
        {
            DateTime oldDate;
            if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, ""), out var binaryDate))
            {
                oldDate = DateTime.FromBinary(binaryDate);
            }
            else
            {
                oldDate = DateTime.Now;
            }
            DateTime newTime = oldDate.AddHours(-1);
            PlayerPrefs.SetString(LAST_OPEN_TIME, newTime.ToBinary().ToString());
            print("OFFLINE EARNINGS - " + newTime.ToString());
            var spendTime = DateTime.Now - oldDate;
            print("OFFLINE EARNINGS - _lastOpenedTime = " + oldDate);
            print("OFFLINE EARNINGS - spendTime.TotalSeconds = " + spendTime.TotalSeconds);
        }
        public void Awake()
        {
            spendTimeInSeconds.value = 0;

            // At level 1 or below, the first-time key is deleted, so the check below sees its
            // default true and treats this launch as the first.
            if (_currentLevel.currentLevel <= 1)
            {
                PlayerPrefs.DeleteKey("OfflineEarningsUpgradeButton_FIRST_TIME");
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            }

            // On a first launch the current time is stamped and wasFirstLaunch later blocks any
            // reward.
            if (PlayerPrefsX.GetBool("OfflineEarningsUpgradeButton_FIRST_TIME", true))
            {
                wasFirstLaunch = true;
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            }
            else
            {
                wasFirstLaunch = false;
                // The default is the current time, so a missing key parses to now and gives close
                // to zero elapsed time.
                if (long.TryParse(PlayerPrefs.GetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString()), out var binaryDate))
                {
                    _lastOpenedTime = DateTime.FromBinary(binaryDate);
                }
                else
                {
                    PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
                    _lastOpenedTime = DateTime.Now;
                }
            }

            // Cleared so every later launch reads the stored time instead.
            PlayerPrefsX.SetBool("OfflineEarningsUpgradeButton_FIRST_TIME", false);

            isAwake = true;
        }

        public void Start()
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// The guard here and inside GetOfflineEarnings both use the static flag, so only the first
        /// call per session computes anything.
        /// </summary>
        public void OnGameManagerHasStarted()
        {

            if (!aleadyChecked)
              GetOfflineEarnings();

            aleadyChecked = true;
        }

        void GetOfflineEarnings()
        {
            if (aleadyChecked) return;

            var spend = DateTime.Now - _lastOpenedTime;
            // One second is added before the cast truncates, so an exact 3600 s absence becomes
            // 3601 s and passes the one-hour test.
            spendTimeInSeconds.value = (int)(spend.TotalSeconds + 1d);

            // No reward is given, and the clock restarts, when the hourly rate is at most 0.01, on
            // a first launch, or after an hour or less away.
            if (VALUE_TO_USE.value <= 0.01f || wasFirstLaunch || spendTimeInSeconds.value <= minTime)
            {
                _lastOpenedTime = DateTime.Now;
                spendTimeInSeconds.value = 0;
                _lastOpenedTime = DateTime.Now;
                PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());

                canvasGroup.gameObject.SetActive(false);
            }
            else
            {
                if (spendTimeInSeconds.value > maxTime)
                {
                    spendTimeInSeconds.value = maxTime;
                }

                // The rate is per hour, e.g. a rate of 100 and 9001 s away gives (int)(100 × 9001
                // / 3600) = 250; a 60-hour absence is capped at 172800 s and gives 4800.
                totalCoinsEarned.value = (int)((VALUE_TO_USE.value * 1) * ((1f * spendTimeInSeconds.value) / 3600f));

                imageRadialRayon.rectTransform.DOKill();
                imageRadialRayon.rectTransform.localRotation = Quaternion.identity;
                imageRadialRayon.rectTransform.DOLocalRotate(360 * Vector3.forward, 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetUpdate(true);

                // One coin or fewer is not offered; the panel is hidden and the in-memory time
                // reset without saving it.
                if (totalCoinsEarned.value > 1)
                {
                    textCountCoins.SetText("<sprite=\"CoinUI\" index=0>{0}", (float)totalCoinsEarned.value);
                    canvasGroup.alpha = 1;
                    canvasGroup.blocksRaycasts = true;
                    canvasGroup.interactable = true;
                    Show();
                }
                else
                {
                    container.SetActive(false);
                    canvasGroup.gameObject.SetActive(false);

                    _lastOpenedTime = DateTime.Now;
                }
            }

            if (claimBtn)
            {
                claimBtn.gameObject.SetActive(true);
                claimBtn.canvasGroup.alpha = 1;
                claimBtn.canvasGroup.blocksRaycasts = true;
                claimBtn.canvasGroup.interactable = true;
            }

            if (claimRvBtn)
            {
                // The rewarded-video button is shown only when an ad for that placement is ready.
                claimRvBtn.gameObject.SetActive(QuadaNo.adsManager.IsReadyRewardedVideo("out_mfzs"));
                claimRvBtn.canvasGroup.alpha = 1;
                claimRvBtn.canvasGroup.blocksRaycasts = true;
                claimRvBtn.canvasGroup.interactable = true;

            }
        }

        public void OnClickedClaimX5()
        {
            QuadaNo.ShowRewardedVideo(OnRvSuccess, "out_mfzs");
        }

        /// <summary>
        /// Only a completed video multiplies the reward by 5 and continues through the normal
        /// claim; a failure leaves the buttons as they are.
        /// </summary>
        void OnRvSuccess(bool isSuccess)
        {
            if (isSuccess)
            {
                var dic = new System.Collections.Generic.Dictionary<string, System.Object>();
                dic["source"] = "OfflineEarnings";

                DalmevanSauce.TrackCustomEvent("RV_Watched", dic);
                totalCoinsEarned.value *= 5;
                OnClickedClaim();
            }
        }

        public void OnClickedClaim()
        {
            DisableAllButtons();
            StartCoroutine(WaitForMainSceneLoaded());
        }

        /// <summary>
        /// RewardManager sets coinsEarned to 0 on scene reload and when a flight is cancelled, so
        /// the reward is forced again each frame until build index 3 is active. It is forced again
        /// on two more frames before the flight starts.
        /// </summary>
        IEnumerator WaitForMainSceneLoaded()
        {
            yield return null;
            while (SceneManager.GetActiveScene().buildIndex != 3)
            {
                RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                yield return null;
                if (SceneManager.GetActiveScene().buildIndex == 3)
                {
                    RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
                    break;
                }
            }

            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
            yield return null;
            RewardManager.ForceCoinsEarned(totalCoinsEarned.value);
            DOAnimCoinsUI();

            // The time is stamped only after a claim, so closing the app before claiming leaves
            // the absence counting from the older time.
            PlayerPrefs.SetString(LAST_OPEN_TIME, DateTime.Now.ToBinary().ToString());
            _lastOpenedTime = DateTime.Now;
        }

        void DOAnimCoinsUI()
        {
            // addToCurrency is true, so fakeAmount is ignored and the forced earned count is what
            // is paid; CloseRewardedPannel runs when the last coin lands.
            RewardManager.SpawnUICoins(rewardIcon.rectTransform, targetUICoin, targetUICoin, CloseRewardedPannel,addToCurrency:true,fakeAmount:50);
            container.SetActive(false);
            imageRadialRayon.rectTransform.DOKill();
            SUtil.DisableCG(canvasGroup);
        }

        void CloseRewardedPannel()
        {
            canvasGroup.gameObject.SetActive(false);

            // Raised after the coins are paid, so listeners see the updated total.
            OnUpdateCoinEvent.Raise();
        }

        void DisableAllButtons()
        {
            DisableButton(claimBtn.canvasGroup);
            DisableButton(claimRvBtn.canvasGroup);
        }

        void DisableButton(CanvasGroup c)
        {
            c.alpha = 0f;
            c.interactable = false;
            c.blocksRaycasts = false;
        }

        /// <summary>
        /// The endless spin tween is killed first, and base.Hide runs only when the fade-out
        /// animation finishes.
        /// </summary>
        public override void Hide()
        {

            imageRadialRayon.rectTransform.DOKill();
            SUtil.DisableCGWithAnim(canvasGroup, 1, () =>
               {
                   base.Hide();
               });
        }
    }
}
