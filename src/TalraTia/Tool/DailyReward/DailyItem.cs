/*
 * Turns a day index and the count of active days into flags for one daily-reward row, and passes
 * them to its day and content visuals.
 */
using UnityEngine;

namespace TalraTia.Tool.DailyReward
{
	public class DailyItem : MonoBehaviour
	{
		public DayVisual dayVisual;
		public RewardContentVisual rewardContentVisual;

		private RectTransform rectTransform;


		public void UpdateValues(int _dayNumber, DailyReward _dailyReward, int _numberOfActiveDays)
        {
			// With 3 active days, days 0 to 2 are past and shown collected, day 3 is current and
			// collectible until collected, and later days are pending.
			bool isDayActive = _dayNumber < _numberOfActiveDays;
			bool isDayCurrent = _dayNumber == _numberOfActiveDays;
			bool hasBeenCollected = _dailyReward != null && _dailyReward.hasBeenCollected;
			if (dayVisual != null)
			{
				dayVisual.UpdateVisual(_dayNumber, isDayCurrent);
			}

			if (rewardContentVisual != null)
			{
				rewardContentVisual.UpdateVisual(isDayCurrent && !hasBeenCollected, isDayActive || (isDayCurrent && hasBeenCollected), _dailyReward);
            }

			if (_dailyReward != null && _dailyReward.isSkinReward)
			{
				// The RectTransform is looked up on first use and cached.
				if (rectTransform == null)
				{
					rectTransform = GetComponent<RectTransform>();
				}
				rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, 200);
			}
		}

		public void SetAsCollected()
        {
            if (rewardContentVisual != null)
            {
				rewardContentVisual.UpdateCollectState(false, true);
			}			
		}
	}
}
