// Namespaces that the shop's files name in a `using` before any of their members is called.
namespace Facebook.Unity { internal static class ShopMarker { } }
