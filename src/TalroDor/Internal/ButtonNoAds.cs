using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


#if VSAPI
namespace TalroDor.Internal
{
	public class ButtonNoAds : GridTopLeftElement
	{
		[SerializeField] TalroDor.Internal.SOEvent.AAGameEvent onClickedNoAdsButton;
		[SerializeField] Button button;

		private void Start()
		{
			button.interactable = true;
			button.enabled = true;
		}

		public void OnClickedNoAdsButton()
		{
			print("OnClickedNoAdsButton : " + name);
			onClickedNoAdsButton.Raise();
			button.interactable = false;
			button.enabled = false;
			DOVirtual.DelayedCall(.3f, () =>
			{
				button.interactable = true;
				button.enabled = true;
			});
		}

		public void OnClickedRestoreNoAdsButton()
		{
			print("OnClickedNoAdsButton : " + name);
			onClickedNoAdsButton.Raise();
			button.interactable = false;
			button.enabled = false;
			DOVirtual.DelayedCall(.3f, () =>
			{
				button.interactable = true;
				button.enabled = true;
			});
		}
	}
}

#endif
