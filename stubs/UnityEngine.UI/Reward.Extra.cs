// Stand-in for Unity UI's ScrollRect (the scrolled content and its velocity as state), and for the
// GridLayoutGroup's cell size and padding: no layout pass. The AlleRen shop list reads them.
namespace UnityEngine.UI
{
    public partial class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
    }

    public partial class GridLayoutGroup
    {
        public Vector2 cellSize;
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine
{
    public partial class RectOffset
    {
        public int left, right, top, bottom;
    }
}

namespace UnityEngine.UI
{
    public partial class Selectable
    {
        /// <summary>Interactable, and no enabled canvas group above it (up to one that ignores its
        /// parents) forbids interaction.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            foreach (var g in GetComponentsInParent<CanvasGroup>())
            {
                if (g.enabled && !g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }
}
