/*
 * Server data for the shop layout and its categories. The constructor sets a 2-line, 3-column
 * grid, RVBonusValue 150, int.MinValue ids, and empty strings and arrays.
 */
namespace TalraTia.Tool.Shop
{
	public class ShopServer
	{
		public int id;
		public string placeholderSpriteItem;
		public string placeholderSpriteColor;
		public string itemBackgroundColor;
		public uint line;
		public uint column;
		public int RVBonusCurrencyId;
		public double RVBonusValue;
		public int[] categoryIds;

		public ShopServer()
        {
			id = int.MinValue;
			placeholderSpriteItem = "";
			placeholderSpriteColor = "";
			itemBackgroundColor = "";
			line = 2;
			column = 3;
			RVBonusCurrencyId = int.MinValue;
			RVBonusValue = 150;
			categoryIds = new int[0];
		}
    }
}
