/*
 * Base sub-category server record; id defaults to int.MinValue and the strings to empty.
 */
namespace TalraTia.Tool.Shop
{
	public class SubCategoryServer
	{
		public int id;
		public string title;
		public string paymentId;

		public SubCategoryServer()
        {
            id = int.MinValue;
            title = "";
            paymentId = "";
        }
	}
}
