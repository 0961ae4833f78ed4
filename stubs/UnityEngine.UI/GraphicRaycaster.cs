// Stand-in for Unity UI's GraphicRaycaster: whether the canvas takes taps (enabled) is kept.
namespace UnityEngine.UI
{
    public class GraphicRaycaster : Behaviour { }
}
