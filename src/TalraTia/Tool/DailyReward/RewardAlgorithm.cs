/*
 * Computes a reward value for an active day. The progression restarts at each new cycle, but each
 * completed cycle starts it one step higher.
 */
using UnityEngine;

namespace TalraTia.Tool.DailyReward
{
	public static class RewardAlgorithm
	{

		public static double BasicCalcul(double _baseValue, int _numberOfDaysInCycle, int _numberofActiveDays)
		{
			double _value = 0;

			double _BaseValue = _baseValue;
			int _NumberOfDaysInCycle = _numberOfDaysInCycle;
			int _NumberofActiveDays = _numberofActiveDays;

			if (_NumberOfDaysInCycle != 0)
            {
				// Cycle 7, day 9: floor(8 / 7) = 1, so value = base * (9 - 1 * 6) = base * 3. Day
				// 8 gives base * 2 and day 15 gives base * 3.
				double _additionnalIteration = System.Math.Floor((_NumberofActiveDays - 1) / (double)_NumberOfDaysInCycle);
				_value = _BaseValue * (_NumberofActiveDays - (_additionnalIteration * (_NumberOfDaysInCycle - 1)));
			}
            else
            {
				_value = _BaseValue * _NumberofActiveDays;
			}
			return _value;
		}


		public static double BasicCalcul(double _baseValue, double _dailyIncreaseValue, int _numberOfDaysInCycle, int _numberofActiveDays)
		{
			double _value = 0;
			double _BaseValue = _baseValue;
			double _DailyIncreaseValue = _dailyIncreaseValue;
			int _NumberOfDaysInCycle = _numberOfDaysInCycle;
			int _NumberofActiveDays = _numberofActiveDays;

			if (_NumberOfDaysInCycle != 0)
            {
				double _additionnalIteration = System.Math.Floor((_NumberofActiveDays - 1) / (double)_NumberOfDaysInCycle);
				// Base 10, increase 5, cycle 7: day 1 gives 10, day 7 gives 40 and day 8 gives 15.
				_value = _BaseValue + _DailyIncreaseValue * (_NumberofActiveDays - 1 - (_additionnalIteration * (_NumberOfDaysInCycle - 1)));
			}
            else
            {
				_value = _BaseValue + _DailyIncreaseValue * (_NumberofActiveDays - 1);
            }
			return _value;
		}
	}
}
