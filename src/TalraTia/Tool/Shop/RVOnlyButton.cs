/*
 * Plays a rewarded video and, when the ad reports success, logs an "RV_Watched" analytics event
 * and asks the Shop singleton to make a purchase. After every ad attempt the button is made
 * non-interactable. Only MoPub's rewarded-video-loaded event turns it back on. UpdateValue
 * subscribes to that event and OnDestroy unsubscribes.
 */
namespace TalraTia.Tool.Shop
{
    using UnityEngine;
    using UnityEngine.UI;
    using TalraTia.Tech.Items;

    public class RVOnlyButton : MonoBehaviour
    {
        public Button buttonPicker;
        private CurrencyManager currencyManager;

        /// <summary>
        /// The event is static, so the handler is removed here so the ad system does not call into
        /// this component after it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
        }

        public void UpdateValue()
        {
            if (currencyManager == null)
            {
                currencyManager = TalraTia.Tech.SingletonMB<TalraTia.Tech.Items.CurrencyManager>.Instance;
            }

            UpdateInteractivity();

            // Removing before adding keeps exactly one subscription, however many times
            // UpdateValue runs.
            MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoaded;
            MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoaded;
        }

        public void UpdateInteractivity()
        {
        }

        private void OnRewardedVideoLoaded(string _adUnit)
        {
            // Unity's overloaded equality makes this false for a destroyed component whose handler
            // is still attached.
            if (this != null && buttonPicker != null)
            {
                buttonPicker.interactable = true;
            }
        }

        private void OnEnable()
        {
        }

        public void ShowRewardedVideo()
        {
            if (currencyManager == null)
            {
                currencyManager = TalraTia.Tech.SingletonMB<TalraTia.Tech.Items.CurrencyManager>.Instance;
            }

            // The callback's flag says whether the video finished. Both outcomes go through
            // OnComplete.
            MyAdsManager.Instance.playVideoAds(this.gameObject, string.Empty, 6, _onComplete =>
            {
                if (_onComplete)
                {
                    OnComplete(true);
                }
                else
                {
                    OnComplete(false);
                }
            });
        }

        private void OnComplete(bool _onComplete)
        {
            if (_onComplete)
            {
                System.Collections.Generic.Dictionary<string, object> RVParam = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "source", "RVSkin" },
                };
                DalmevanSauce.TrackCustomEvent("RV_Watched", RVParam);

                TalraTia.Tech.SingletonMB<Shop>.Instance.RequestPurchase();
            }
            // Runs for both success and failure. The button stays disabled until
            // OnRewardedVideoLoaded fires again.
            this.buttonPicker.interactable = false;
        }
    }
}
