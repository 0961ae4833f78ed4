/*
 * Server record of a pack (base of the shop's BundleServer).
 */
namespace TalraTia.Tech.Items {
  public class PackServer {
  }
}
