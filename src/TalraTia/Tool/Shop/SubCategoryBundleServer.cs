/*
 * Sub-category record listing bundle ids, empty by default rather than null.
 */
namespace TalraTia.Tool.Shop
{
	public class SubCategoryBundleServer : SubCategoryServer
	{

		public int[] bundleIds;

        public SubCategoryBundleServer()
        {
            bundleIds = new int[0];
        }
    }
}
