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
        public RectOffset padding = new RectOffset();
    }
}

namespace UnityEngine
{
    public partial class RectOffset
    {
        public int left, top, bottom;
    }
}
