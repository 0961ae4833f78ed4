/*
 * Sub-category record listing skin ids, empty by default rather than null.
 */
namespace TalraTia.Tool.Shop
{
	public class SubCategorySkinServer : SubCategoryServer
	{
		public int[] skinIds;

        public SubCategorySkinServer()
        {
            skinIds = new int[0];
        }
    }
}
