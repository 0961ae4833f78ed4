/*
 * Handles the no-ads purchase through the purchase service. Awake clears the init flag and reads
 * the premium state. Start loads settings from Resources, takes the no-ads product id, throws if
 * the settings or the id are missing, and otherwise registers this object as the purchase
 * delegate. Button handlers start a purchase or a restore. The service's callbacks update shared
 * GlobalBool flags and raise bool game events, ignoring results for other product ids.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Dalmevan.Sauce.Internal;
using Dalmevan.Sauce.Internal.IAP;
using TalroDor.Internal.SOEvent;



namespace TalroDor.Internal {
    public class NoAdsManager : AAMonoBehaviour, IPurchaseDelegate {
        private const string TAG = "NoAdsButton";

        [SerializeField]
        GlobalBool isPremium;
        [SerializeField]
        GlobalBool noAdsIsInit;
        [SerializeField]
        AAGameEventBool noAdsPurchasedCallBackSuccess;
        [SerializeField]
        AAGameEventBool noAdsIsInitEventBool;

        string _noAdsBundleId;



        /// <summary>
        /// Relies on Start having already stored _noAdsBundleId.
        /// </summary>
        public void OnClickedNoAdsButton() {
            print("No Ads Manager - OnClickedNoAdsButton");
            PurchaseNoAds();
        }

        [ContextMenu("PurchaseNoAds")]
        void PurchaseNoAds() {
            DalmevanLog.Log(TAG, "Purchasing no ads...");
            DalmevanSauce.Purchase(_noAdsBundleId);
        }


        public void OnClickedRestoreButton() {
            RestoreNoAds();
        }

        [ContextMenu("PurchaseNoAds")]
        void RestoreNoAds() {
            DalmevanLog.Log(TAG, "Restoring no ads...");
            DalmevanSauce.RestorePurchases();
        }

        void Awake() {
            // Reset here so the shared flag stays false until the store reports initialization.
            noAdsIsInit.value = false;
            isPremium.value = DalmevanSauce.IsPremium();
        }

        public void Start() {
            var settings = Resources.Load<DalmevanSettings>("DalmevanSettings");
            // Throwing stops Start before the delegate is registered.
            if (settings == null) throw new Exception("[NoAdsButton] Couldn't find DalmevanSettings.");
            _noAdsBundleId = settings.NoAdsBundleId;

            if (string.IsNullOrEmpty(settings.NoAdsBundleId)) throw new Exception("[NoAdsButton] You'll need to fill the 'No Ads Bundle Id' in order to use this component.");

            // Registration comes last, so if Start throws, no store callbacks reach this object.
            DalmevanSauce.RegisterPurchaseDelegate(this);
        }

        public void OnInitializeSuccess() {
            DalmevanLog.Log(TAG, $"Store has been initialized, ready to purchase no-ads. Is Premium: {DalmevanPremium.IsPremium()}");
            noAdsIsInit.value = true;
            noAdsIsInitEventBool.Raise(true);
        }

        public void OnInitializeFailure(InitializationFailureReason reason) {
            DalmevanLog.Log(TAG, $"Error while initializing store: {reason}");
            noAdsIsInit.value = false;
            noAdsIsInitEventBool.Raise(false);
        }


        public void OnPurchaseComplete(string productId) {
            // Results for other products are ignored.
            if (productId != _noAdsBundleId) {
                return;
            }

            DalmevanLog.Log(TAG, "No ads purchased!");
            // Premium is enabled through the service and mirrored into isPremium before listeners
            // receive true.
            DalmevanPremium.EnablePremium();
            isPremium.value = true;
            noAdsPurchasedCallBackSuccess.Raise(true);
        }

        public void OnPurchaseFailure(string productId, PurchaseFailureReason reason) {
            if (productId != _noAdsBundleId) {
                return;
            }
            DalmevanLog.LogW(TAG, $"Error while purchasing no-ads. Bundle id provided: {productId}, reason: {reason}");
            // Listeners receive false and isPremium is left unchanged.
            noAdsPurchasedCallBackSuccess.Raise(false);
        }

    }
}
