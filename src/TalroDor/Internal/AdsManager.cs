using TalroDor.Internal.UI;
using System;
using UnityEngine;
using UnityEngine.Events;
using Dalmevan.Sauce.Internal.Ads;

#if VSAPI
namespace TalroDor.Internal
{
	public class AdsManager : MonoBehaviour
	{
		public bool adManagerIsInit = false;
		public QuadaNo quadaNo;
		bool eventsAreInit;
		public BannerBackground bannerBackground;

		[SerializeField] Settings.QuadaNoSettings settings;
		float deltaTime;

		bool applicationIsQuitting;

		void InitEvents()
		{
			if (eventsAreInit)
			{
				return;
			}

			eventsAreInit = true;
		}

		void Awake()
		{
			InitEvents();
		}

		void Start()
		{
		}

		public void OnDestroy()
		{
			applicationIsQuitting = true;
		}

		public void DOStart()
		{
			adManagerIsInit = true;
			SHOW_BANNER();
		}

		public void SHOW_BANNER()
		{
			DalmevanSauce.ShowBanner();
		}

		public void ShowRewardedVideo(Action<bool> OnSuccess, string adName)
		{
			DalmevanSauce.ShowRewardedVideo(OnSuccess, adName);
		}

		public bool IsReadyRewardedVideo(string adName = "")
		{
			return DalmevanSauce.IsRewardedVideoAvailable(adName);
		}

		public void ShowInterstitial()
		{
		}

		public bool IsReadyInterstitial()
		{
			return false;
		}
	}
}

#endif
