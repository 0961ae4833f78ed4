/*
 * Shows one daily-reward slot. UpdateVisual first fills in the icon, tint and amount from the item
 * that the reward's first pack content points to. It then applies the collect state to the
 * backgrounds, the tick and the image alpha.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.DailyReward
{
	public class RewardContentVisual : MonoBehaviour
	{

		public GameObject background;
		public GameObject backgroundCollect;
		public GameObject currencyContainer;
		public GameObject skinContainer;

		public TextMeshProUGUI currencyAmount;


		public Image currencyImage;
		public Image skinImage;
		public Image tickImage;

		/// <summary>
		/// Once the day is collected, this alpha is written into both reward images; the slider
		/// keeps it between 0 and 1.
		/// </summary>
		[Range(0, 1)]
		public float alphaOpacityCollectedImage;

		public void UpdateVisual(bool _isCollectible, bool _IsCollected, DailyReward _dailyReward)
		{
			// Content goes first so the item color is set before UpdateCollectState lowers its
			// alpha; in the other order the item color would overwrite the dimmed alpha.
			UpdateContent(_dailyReward);
			UpdateCollectState(_isCollectible, _IsCollected);
		}

		private void UpdateContent(DailyReward _dailyReward)
		{
			if (_dailyReward != null)
			{
				skinContainer.SetActive(_dailyReward.isSkinReward);
				currencyContainer.SetActive(!_dailyReward.isSkinReward);

				// Only the first pack content is shown, and an empty contents array throws here.
				PackContent _packContent = _dailyReward.reward.contents[0];
				Item _item = ItemManager.Instance.GetItem(_packContent.id);
				if (_dailyReward.isSkinReward)
				{
					skinImage.sprite = _item.icon;
					skinImage.color = _item.color;
					return;
				}
				currencyAmount.text = "+ " + _packContent.amount;
				currencyImage.sprite = _item.icon;
				currencyImage.color = _item.color;
			}
		}

		public void UpdateCollectState(bool _isCollectible, bool _isCollected)
		{
			if (background != null && backgroundCollect != null)
			{
				background.SetActive(!_isCollectible);
				backgroundCollect.SetActive(_isCollectible);
				currencyAmount.enabled = !_isCollected;
				currencyImage.enabled = !_isCollected;
				tickImage.enabled = _isCollected;
				if (_isCollected)
				{
					Color _skinImageColor = skinImage.color;
					_skinImageColor.a = alphaOpacityCollectedImage;
					skinImage.color = _skinImageColor;

					Color _currencyImageColor = currencyImage.color;
					_currencyImageColor.a = alphaOpacityCollectedImage;
					currencyImage.color = _currencyImageColor;
				}
			}
		}
	}
}
