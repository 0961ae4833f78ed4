/*
 * Serializable saved state of a bundle: the pack id passed to SavedPack, plus currentAmount.
 */
using TalraTia.Tech.Items;
using TalraTia.Tool;

namespace TalraTia.Tool.Shop
{
	[System.Serializable]
	public class SavedBundle : SavedPack
	{
		public int currentAmount;

		public SavedBundle(string _id, int _currentAmount) : base (_id)
		{
			currentAmount = _currentAmount;
		}
	}
}
