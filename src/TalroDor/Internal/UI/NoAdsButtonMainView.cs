/*
 * Shows a no-ads purchase button only under several conditions. Start loads DalmevanSettings from
 * Resources and throws if the asset or its no-ads bundle id is missing. Otherwise CheckABTest
 * decides visibility: the button is hidden unless the A/B test handler is initialised with
 * NO_ADS_MAIN_SCENE set and the player is not premium. Even then, it appears only when the
 * interstitial counter leaves remainder 3 modulo 4, which also hides the cross promo. Starting a
 * game or purchasing hides it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Dalmevan.Sauce.Internal;

namespace TalroDor.Internal.UI
{
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("DalmevanSauce/No Ads Button")]
    public class NoAdsButtonMainView : MonoBehaviour
    {
        const string TAG = "NoAdsButton";

        string _noAdsBundleId;

        [SerializeField]
        private GlobalInt FS_INTERSTITIAL_SHOWN_COUNT;

        /// <summary>
        /// Hides early only when the A/B test is already initialised and the flag is off; an
        /// uninitialised test leaves the decision to CheckABTest.
        /// </summary>
        void Awake()
        {
            if (TalroDor.DrawClimber.ABTestHandler.isInit && TalroDor.DrawClimber.ABTestHandler.instance.NO_ADS_MAIN_SCENE == false)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        public void OnGameStarted(bool isStarted)
        {
            if (isStarted)
                gameObject.SetActive(false);
        }

        public void CheckABTest()
        {
            if (!TalroDor.DrawClimber.ABTestHandler.isInit)
            {
                gameObject.SetActive(false);
                return;
            }

            if (TalroDor.DrawClimber.ABTestHandler.isInit
                && TalroDor.DrawClimber.ABTestHandler.instance.NO_ADS_MAIN_SCENE == false)
            {
                gameObject.SetActive(false);
                return;
            }

            if (!TalroDor.DrawClimber.ABTestHandler.instance.NO_ADS_MAIN_SCENE)
            {
                gameObject.SetActive(false);
                return;
            }

            if (DalmevanSauce.IsPremium())
            {
                gameObject.SetActive(false);
                return;
            }

            // Counts 3, 7 and 11 show the button, while 0, 4 and 5 hide it, so it appears at most
            // on every fourth value.
            if (FS_INTERSTITIAL_SHOWN_COUNT.value % 4 == 3)
            {
                gameObject.SetActive(true);

                DalmevanSauce.HideCrossPromo();
            }
            else
                gameObject.SetActive(false);

        }

        void Start()
        {
            DalmevanSettings dalmevanSettings = Resources.Load<DalmevanSettings>("DalmevanSettings");

            if (dalmevanSettings == null)
            {
                throw new Exception("[" + TAG + "] Couldn't find DalmevanSettings.");
            }

            // Either exception ends Start before CheckABTest, so the button keeps whatever active
            // state it already had.
            _noAdsBundleId = dalmevanSettings.NoAdsBundleId;

            if (string.IsNullOrEmpty(dalmevanSettings.NoAdsBundleId))
            {
                throw new Exception("[" + TAG + "] You'll need to fill the 'No Ads Bundle Id' in order to use this component.");
            }

            CheckABTest();

        }

        [ContextMenu("PurchaseNoAds")]
        public void PurchaseNoAds()
        {
            DalmevanLog.Log(TAG, "Purchasing no ads...");
            // Starts the purchase with the stored bundle id and hides the button immediately,
            // without waiting for the purchase result.
            DalmevanSauce.Purchase(_noAdsBundleId);
            this.gameObject.SetActive(false);
        }
    }
}
