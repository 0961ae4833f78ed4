// The channel SDK's namespace that AlleRen's wheel names in a using (it calls nothing from it).
namespace Obdatec { internal static class RewardNamespaceMarker { } }
