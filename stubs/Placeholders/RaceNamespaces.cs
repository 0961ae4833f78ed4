// Namespaces that the level, race and camera files name in a using with no member called
// (webcam face detection, survey, UI framework, networking, Odin utilities). Internal markers.
namespace OpenCVForUnity { internal static class RaceMarker { } }
namespace OpenCVForUnity.UnityUtils { internal static class RaceMarker { } }
namespace OpenCVForUnity.UnityUtils.Helper { internal static class RaceMarker { } }
namespace OpenCVForUnity.ObjdetectModule { internal static class RaceMarker { } }
namespace OpenCVForUnity.ImgprocModule { internal static class RaceMarker { } }
namespace OpenCVForUnity.CoreModule { internal static class RaceMarker { } }
namespace OpenCVForUnity.ImgcodecsModule { internal static class RaceMarker { } }
namespace OpenCVForUnity.VideoModule { internal static class RaceMarker { } }
namespace OpenCVForUnity.ObjectDetectionModule { internal static class RaceMarker { } }
namespace PJ_EasySurvey { internal static class RaceMarker { } }
namespace Doozy.Engine.UI { internal static class RaceMarker { } }
namespace UnityEngine.Networking { internal static class RaceMarker { } }
namespace Sirenix.Utilities { internal static class RaceMarker { } }
namespace DG.Tweening.Core { internal static class PropsMarker { } }
