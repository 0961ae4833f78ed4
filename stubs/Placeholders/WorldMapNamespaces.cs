// Namespaces that the world map's, level selection's and AB-test files name in a `using` only.
namespace EasyMobile { internal static class WorldMapMarker { } }
namespace Unity.VisualScripting { internal static class WorldMapMarker { } }
namespace Lean.Localization { internal static class WorldMapMarker { } }
namespace Lean.Pool { internal static class WorldMapMarker { } }
