// Stand-in for the parts of Unity UI and the engine's RectTransform/Canvas that the skin shop and
// the chest room use: an image's override sprite, a rect's corner offsets (pivot at the centre),
// the outermost canvas, a horizontal layout's padding and the event system's selection (plain state).
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * 0.5f;
            set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = value + sizeDelta * 0.5f; }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * 0.5f;
            set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = min + sizeDelta * 0.5f; }
        }
    }

    public sealed partial class Canvas : Behaviour
    {
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() is Canvas c && c != null) root = c;
                return root;
            }
        }
    }

}

namespace UnityEngine.UI
{
    public partial class Image : MaskableGraphic
    {
        Sprite _overrideSprite;
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : sprite; set => _overrideSprite = value; }
    }

    public partial class HorizontalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine.EventSystems
{
    public partial class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
    }
}
