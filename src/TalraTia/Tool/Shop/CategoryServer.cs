/*
 * Server data for a shop category; id starts at int.MinValue and subCategoryIds as an empty array.
 */
namespace TalraTia.Tool.Shop
{
	public class CategoryServer
	{
		public int id;
		public string title;
		public string color;
		public int[] subCategoryIds;

		public CategoryServer()
        {
			id = int.MinValue;
			title = "";
			color = "";
			subCategoryIds = new int[0];
		}
	}
}
