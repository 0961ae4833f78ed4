/*
 * Holds one reward's unit, amount and sprite for Inspector setup.
 */
using UnityEngine;

namespace AlleRen.Reward
{
	[System.Serializable]
	public class Reward
	{
		public string unit;
		public int reward;
		public Sprite sprite;
    }
}
