// Stand-in for Unity UI (com.unity.ugui: UnityEngine.UI, UnityEngine.EventSystems) and the UI
// parts of the engine (RectTransform, CanvasGroup): components that keep their state; a Button's
// onClick is raised by whoever plays the user (host, test), pointer events likewise.

namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
    }

}

namespace UnityEngine.EventSystems
{
    public partial class BaseEventData { }
    public partial class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : EventSystems.UIBehaviour
    {
        public Material material;
        public RectTransform rectTransform => transform as RectTransform;
    }

}

namespace UnityEngine
{
    public sealed partial class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine
{
    public static partial class RectTransformUtility
    {
        // An overlay canvas (no camera) puts screen pixels in world units; otherwise the point is
        // taken on the camera ray at the rect's depth.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = new Vector3(screenPoint.x, screenPoint.y, 0f);
            if (cam != null)
            {
                float depth = Vector3.Dot(rect.position - cam.transform.position, cam.transform.rotation * Vector3.forward);
                world = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, depth));
            }
            Vector3 local = rect.InverseTransformPoint(world);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }
    }
}
