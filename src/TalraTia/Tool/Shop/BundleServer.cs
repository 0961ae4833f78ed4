/*
 * Server bundle record: a pack with a payment id and a maxAmount that defaults to 1.
 */
using TalraTia.Tech;
using TalraTia.Tech.Items;

namespace TalraTia.Tool.Shop
{
	public class BundleServer : PackServer
	{
		public string paymentId;
		public int maxAmount;

		public BundleServer()
        {
            paymentId = "";
			maxAmount = 1;
        }
	}
}
