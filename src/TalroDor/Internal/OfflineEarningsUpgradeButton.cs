/*
 * Upgrade button whose value grows as level^1.5 instead of following the base curve, and is shown
 * as coins per hour; clicks follow the base flow.
 */
using TalroDor.Internal.Localization;
using TalroDor.Internal.UI;
using DG.Tweening;
using UnityEngine;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalroDor.Internal{
public class OfflineEarningsUpgradeButton : UpgradeButton
{
	/// <summary>
	/// Coins per hour at the current level, (int)(level^1.5 + 1); for example, level 4 gives 9.
	/// Also refreshes VALUE_TO_USE through UpdateDatas.
	/// </summary>
	public int coinByHour
	{
		get
		{
			UpdateDatas();
			return (int)(GetValuePourcentForLevel(level.value) + 1f);
		}
	}

	/// <summary>
	/// Same formula one level ahead, so the label previews the next upgrade: at level 3 it shows
	/// (int)(4^1.5 + 1) = 9.
	/// </summary>
	public int coinByHourJustForDisplay
	{
		get
		{
			UpdateDatas();
			return (int)(GetValuePourcentForLevel(level.value + 1) + 1f);
		}
	}

	/// <summary>
	/// Not clamped to 0..1 like the base version, so UpdateDatas writes the raw power value into
	/// VALUE_TO_USE.
	/// </summary>
	public override float GetValuePourcentForLevel(int level)
	{
		return Mathf.Pow(level, 1.5f);
	}

	public override void UpdateTexts()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
			return;
		}
		textPrice.SetText("<sprite=\"CoinUI\" index=0>{0}", price);
		textLevel.SetText("{0}/" + AALocalizationManager.Translate("hour"), coinByHourJustForDisplay);
	}

	public override void OnClickedLogic()
	{
		UpdatePrice();
		DOVirtual.DelayedCall(0.1f, delegate
		{
			onUpgradeCompetence.Raise(NAME.value);
		}).SetUpdate(isIndependentUpdate: true);
		level.value++;
		HapticHelper.Success();
		IMenuManager.DOCongratsLONG(PerfectMessages.GetPerfectMessage());
		transform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo).OnStepComplete(delegate
		{
		})
			.OnComplete(delegate
			{
				UpdateButtonDatas();
			});
	}
}
}
