// Namespaces of outside libraries that the game's files name in a using before the stand-in of
// that library has a member they call. A namespace only exists across assemblies while it holds
// a type, so each holds an internal marker.
namespace UnityEngine.SocialPlatforms { internal static class NamespaceMarker { } }
namespace Dalmevan.Sauce.Internal.Analytics { internal static class NamespaceMarker { } }
namespace UnityEngine.Scripting { internal static class NamespaceMarker { } }
namespace HighlightPlus { internal static class NamespaceMarker { } }
namespace PJ_EasySurvey { internal static class NamespaceMarker { } }
