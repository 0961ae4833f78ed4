/*
 * Upgrade button that prices, displays and applies one persistent level upgrade, paid in the main
 * currency or, when unaffordable, by a rewarded video. UpdateButtonDatas is the central refresh:
 * it sets texts, canvas-group state, the VALUE_TO_USE output and the price, then shows a one-time
 * hand tutorial. OnClicked either spends coins or plays an ad, and both routes end in
 * OnClickedLogic, which raises the upgrade event, increments the level and refreshes after a scale
 * pulse. AVAILABLE_SOON turns each refresh and click into a greyed, non-interactive locked look.
 */
using System.Collections.Generic;
using TalroDor.Internal.Settings;
using TalroDor.Internal.SOEvent;
using TalroDor.Internal.UI;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalroDor.Internal{
public class UpgradeButton : AAMonoBehaviour
{
	/// <summary>
	/// When set, this button stays dimmed and non-interactive until that other button's level is
	/// above 0.
	/// </summary>
	[SerializeField]
	private UpgradeButton upgradableIfUnlocked;

	[SerializeField]
	protected int price0 = 20;

	[SerializeField]
	protected int priceBase = 20;

	[SerializeField]
	protected float priceMult = 1.5f;

	[SerializeField]
	protected string stringLevel = "LVL {0}";

	[SerializeField]
	private CurrentLevel _currentLevel;

	[SerializeField]
	private GameObject rvText;

	[SerializeField]
	protected GlobalString NAME;

	[SerializeField]
	protected AAGameEventString onUpgradeCompetence;

	[SerializeField]
	private ButtonUpgradeTuto buttonUpgradeTuto;

	[SerializeField]
	private AAGameEvent onShowHandTutoUpgrade;

	[SerializeField]
	private AAGameEvent onHideHandTutoUpgrade;

	/// <summary>
	/// True while the hand tutorial is visible; a paid click in that state marks the tutorial as
	/// done.
	/// </summary>
	private bool isShowingHandTuto;

	[SerializeField]
	protected bool AVAILABLE_SOON;

	[SerializeField]
	protected GameObject AVAILABLE_SOON_GO;

	/// <summary>
	/// Coloured by index from colors or RVColors, so those lists need at least as many entries; in
	/// the soon state these images are greyscaled instead.
	/// </summary>
	[SerializeField]
	protected List<Image> imagesToGreyScaleIfSoon;

	[SerializeField]
	protected AAGameEvent OnUpdateCoinEvent;

	[SerializeField]
	protected GlobalAnimationCurved animCurved;

	[SerializeField]
	protected GlobalPlayerPrefsInt level;

	[SerializeField]
	protected GlobalFloat VALUE_TO_USE;

	[SerializeField]
	protected TextMeshProUGUI textPrice;

	[SerializeField]
	protected TextMeshProUGUI textLevel;

	protected int price;

	[SerializeField]
	protected CanvasGroup canvasGroup;

	[SerializeField]
	protected GlobalListColor colors;

	[SerializeField]
	protected GlobalListColor RVColors;

	[SerializeField]
	protected Transform button;

	/// <summary>
	/// Base button scale; soon buttons use 0.65 of it, which is 0.4875.
	/// </summary>
	private const float defaultScale = 0.75f;

	/// <summary>
	/// Set by UpdateCanvasGroup when a rewarded video can pay for the upgrade; OnClicked then plays
	/// an ad instead of charging.
	/// </summary>
	private bool isRewarded;

	/// <summary>
	/// Stored per NAME, so the tutorial hand shows once per upgrade type across sessions.
	/// </summary>
	private bool alreadyUpdatedOneTime
	{
		get
		{
			return PlayerPrefsX.GetBool(NAME.value + "_alreadyUpdatedOneTime");
		}
		set
		{
			PlayerPrefsX.SetBool(NAME.value + "_alreadyUpdatedOneTime", value);
		}
	}

	/// <summary>
	/// Affordability is checked against the cached price, so it reflects the last UpdatePrice call.
	/// </summary>
	protected bool buttonActivated => coin.currentAmount >= (float)price;

	/// <summary>
	/// Reading or writing caps the stored level at 100.
	/// </summary>
	[SerializeField]
	protected int _level
	{
		get
		{
			if (level.value > 100)
			{
				level.value = 100;
			}
			return level.value;
		}
		set
		{
			level.value = value;
			if (level.value > 100)
			{
				level.value = 100;
			}
		}
	}

	protected Currency coin => SingletonMB<CurrencyManager>.Instance.MainCurrency;

	public virtual void Awake()
	{
		UpdateButtonDatas();
		transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * 0.75f * Vector3.one;
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
		}
	}

	public virtual void Start()
	{
		UpdateButtonDatas();
	}

	public virtual void AvailableSoonLogic()
	{
		transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * 0.75f * Vector3.one;
		foreach (Image item in imagesToGreyScaleIfSoon)
		{
			// Only the soon state changes colour: each image becomes grey at its own luminance.
			float grayscale = item.color.grayscale;
			if (AVAILABLE_SOON)
			{
				item.color = new Color(grayscale, grayscale, grayscale);
			}
		}
		canvasGroup.alpha = 1f;
		canvasGroup.blocksRaycasts = true;
		// The button still catches raycasts while not interactive, so clicks do not pass through
		// the dimmed button.
		canvasGroup.interactable = false;
		textPrice.gameObject.SetActive(value: false);
		textLevel.gameObject.SetActive(value: false);
		isRewarded = false;
	}

	public virtual void OnTotalCoinsUpdated()
	{
	}

	public virtual void UpdateButtonDatas()
	{
		transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * 0.75f * Vector3.one;
		AVAILABLE_SOON_GO.SetActive(AVAILABLE_SOON);
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
			buttonUpgradeTuto.gameObject.SetActive(value: false);
			rvText.SetActive(value: false);
			textPrice.gameObject.SetActive(value: false);
			return;
		}
		transform.localScale = 0.75f * Vector3.one;
		// UpdateTexts and UpdateCanvasGroup read price before UpdatePrice refreshes it, so they
		// use the value from the previous call; Awake's call sets the price that Start's call then
		// shows.
		UpdateTexts();
		UpdateCanvasGroup();
		UpdateDatas();
		UpdatePrice();
		// The hand appears only when the upgrade is affordable, the tutorial was never completed,
		// the button is active in the hierarchy and any prerequisite button has a level above 0.
		if (buttonActivated && !alreadyUpdatedOneTime && base.gameObject.activeInHierarchy && (upgradableIfUnlocked == null || upgradableIfUnlocked.level.value > 0))
		{
			isShowingHandTuto = true;
			buttonUpgradeTuto.gameObject.SetActive(value: true);
			onShowHandTutoUpgrade.Invoke();
		}
		else
		{
			isShowingHandTuto = false;
			buttonUpgradeTuto.gameObject.SetActive(value: false);
		}
		transform.localScale = (AVAILABLE_SOON ? 0.65f : 1f) * 0.75f * Vector3.one;
		if (!AVAILABLE_SOON)
		{
			// The rewarded state swaps the price label for the video label.
			rvText.SetActive(isRewarded);
			textPrice.gameObject.SetActive(!isRewarded);
		}
		else
		{
			rvText.SetActive(value: false);
			textPrice.gameObject.SetActive(value: false);
		}
	}

	public virtual void UpdateDatas()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
		}
		else
		{
			// Publishes this level's effect value for other code reading VALUE_TO_USE.
			VALUE_TO_USE.value = GetValuePourcentForLevel(level.value);
		}
	}

	public virtual float GetValuePourcentForLevel(int level)
	{
		// The curve is evaluated at the integer level and the result is clamped to 0..1.
		return Mathf.Clamp01(animCurved.value.Evaluate(level));
	}

	public virtual void UpdateTexts()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
			return;
		}
		textPrice.SetText("<sprite=\"CoinUI\" index=0>{0}", price);
		textLevel.SetText(stringLevel, level.value + 1);
	}

	public virtual void UpdateCanvasGroup()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
		}
		else if (upgradableIfUnlocked != null && upgradableIfUnlocked.level.value <= 0)
		{
			for (int i = 0; i < imagesToGreyScaleIfSoon.Count; i++)
			{
				imagesToGreyScaleIfSoon[i].color = colors.value[i];
			}
			canvasGroup.alpha = 0.35f;
			canvasGroup.blocksRaycasts = true;
			canvasGroup.interactable = false;
			isRewarded = false;
		}
		else if (!buttonActivated)
		{
			// Unaffordable: a rewarded video is offered only if one is ready for the placement
			// chosen by this object's name and the current level is above 1; otherwise the button
			// is dimmed.
			if (QuadaNo.adsManager.IsReadyRewardedVideo((base.gameObject.name == "OFFLINE EARNINGS  Upgrade Button") ? "home_mfzs" : "fast_mfzs") && _currentLevel.currentLevel > 1)
			{
				for (int j = 0; j < imagesToGreyScaleIfSoon.Count; j++)
				{
					imagesToGreyScaleIfSoon[j].color = RVColors.value[j];
				}
				canvasGroup.alpha = 1f;
				canvasGroup.blocksRaycasts = true;
				canvasGroup.interactable = true;
				isRewarded = true;
			}
			else
			{
				for (int k = 0; k < imagesToGreyScaleIfSoon.Count; k++)
				{
					imagesToGreyScaleIfSoon[k].color = colors.value[k];
				}
				canvasGroup.alpha = 0.35f;
				canvasGroup.blocksRaycasts = true;
				canvasGroup.interactable = false;
				isRewarded = false;
			}
		}
		else
		{
			for (int l = 0; l < imagesToGreyScaleIfSoon.Count; l++)
			{
				imagesToGreyScaleIfSoon[l].color = colors.value[l];
			}
			canvasGroup.alpha = 1f;
			canvasGroup.blocksRaycasts = true;
			canvasGroup.interactable = true;
			isRewarded = false;
		}
	}

	public virtual void UpdatePrice()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
		}
		else
		{
			price = GetPrice(level.value);
		}
	}

	private int GetPrice(int _level)
	{
		// Linear in level. With the defaults, 20 + (int)(20 × 1.5 + 20 × level) = 50 + 20 × level,
		// so level 3 costs 110.
		return price0 + (int)((float)priceBase * priceMult + (float)(_level * 20));
	}

	public virtual void OnClicked()
	{
		if (AVAILABLE_SOON)
		{
			AvailableSoonLogic();
		}
		else if (!buttonActivated && !isRewarded)
		{
			UpdateButtonDatas();
		}
		else
		{
			// A rewarded click never counts as completing the hand tutorial.
			if (isRewarded)
			{
				isShowingHandTuto = false;
			}
			if (isShowingHandTuto)
			{
				alreadyUpdatedOneTime = true;
				onHideHandTutoUpgrade.Raise();
			}
			isShowingHandTuto = false;
			if (isRewarded)
			{
				// Cleared before the ad starts; the callback then decides between applying the
				// upgrade and refreshing.
				isRewarded = false;
				MyAdsManager.Instance.playVideoAds(base.gameObject, "", 2, delegate(bool success)
				{
					if (success)
					{
						ShowRewardedVideoCallback(success: true);
					}
					else
					{
						ShowRewardedVideoCallback(success: false);
					}
				});
			}
			else
			{
				// Coins are spent and the coin event is raised before the level rises.
				coin.Remove(price, true);
				OnUpdateCoinEvent.Raise();
				OnClickedLogic();
			}
		}
	}

	/// <summary>
	/// Only a successful video applies the upgrade, after logging an RV_Watched event with source
	/// Incremental; a failure just refreshes.
	/// </summary>
	public virtual void ShowRewardedVideoCallback(bool success)
	{
		if (success)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary["source"] = "Incremental";
			DalmevanSauce.TrackCustomEvent("RV_Watched", dictionary);
			OnClickedLogic();
		}
		else
		{
			UpdateButtonDatas();
		}
	}

	public virtual void OnClickedLogic()
	{
		// This recomputes the price at the old level; the refresh after the tween recomputes it at
		// the new level.
		UpdatePrice();
		// Independent update makes the 0.1 s delay run on unscaled time, so the upgrade event
		// fires even when timeScale is 0.
		DOVirtual.DelayedCall(0.1f, delegate
		{
			onUpgradeCompetence.Raise(NAME.value);
		}).SetUpdate(isIndependentUpdate: true);
		level.value++;
		HapticHelper.Success();
		IMenuManager.DOCongratsLONG(PerfectMessages.GetPerfectMessage());
		// Two 0.15 s yoyo loops shrink the button to 0.7 and return it to its starting scale, then
		// UpdateButtonDatas refreshes for the new level.
		transform.DOScale(0.7f, 0.15f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
		{
			UpdateButtonDatas();
		});
	}
}
}
