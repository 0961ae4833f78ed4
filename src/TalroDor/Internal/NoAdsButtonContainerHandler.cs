using DG.Tweening;
using TMPro;
using UnityEngine;
#pragma warning disable CS0618

#if VSAPI
namespace TalroDor.Internal
{
	public class NoAdsButtonContainerHandler : MonoBehaviour
	{
		[SerializeField] GlobalBool isPremium;
		[SerializeField] GlobalBool noAdsIsInit;
		[SerializeField] ButtonNoAds buttonNoAds;
		[SerializeField] ButtonNoAds buttonRestoreNoAds;

		bool firstInitCallBackReceived;

		void Start()
		{
			Destroy(buttonRestoreNoAds);
			
			if (buttonNoAds)
			{
				buttonNoAds.gameObject.SetActive(!isPremium.Get());
			}

			if (buttonRestoreNoAds)
			{
				buttonRestoreNoAds.gameObject.SetActive(!isPremium.Get());
			}

		}
		
		public void OnGameManagerStarted()
		{
			if (!noAdsIsInit.Get())
			{
				if (buttonNoAds)
				{
					buttonNoAds.gameObject.SetActive(false);
				}

				if (buttonRestoreNoAds)
				{
					buttonRestoreNoAds.gameObject.SetActive(false);
				}
			}
			else
			{
				if (buttonNoAds)
				{
					buttonNoAds.gameObject.SetActive(!isPremium.Get());
				}

				if (buttonRestoreNoAds)
				{
					buttonRestoreNoAds.gameObject.SetActive(!isPremium.Get());
				}

				if (isPremium.Get())
				{
					if (buttonNoAds)
					{
						Destroy(buttonNoAds.gameObject);
					}

					if (buttonRestoreNoAds)
					{
						Destroy(buttonRestoreNoAds.gameObject);
					}
				}

			}
		}

		

		public void NoAdsIsInitEvent(bool isInit)
		{
			if(!isInit)
			{
				if (buttonNoAds)
				{
					buttonNoAds.gameObject.SetActive(false);
				}

				if (buttonRestoreNoAds)
				{
					buttonRestoreNoAds.gameObject.SetActive(false);
				}
			}
		}

		public void OnNoAdsSuccessCallBack(bool isSuccess)
		{
			if(isSuccess)
			{
				if (buttonNoAds)
				{
					buttonNoAds.gameObject.SetActive(false);
				}

				if (buttonRestoreNoAds)
				{
					buttonRestoreNoAds.gameObject.SetActive(false);
				}
			}
			else
			{
				if (buttonNoAds)
				{
					buttonNoAds.gameObject.SetActive(true);
				}

				if (buttonRestoreNoAds)
				{
					buttonRestoreNoAds.gameObject.SetActive(true);
				}
			}
		}
	}
}

#endif
