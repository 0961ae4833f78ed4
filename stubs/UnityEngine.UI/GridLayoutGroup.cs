// Stand-in for Unity UI's GridLayoutGroup: no layout pass, the spacing is kept as state.
namespace UnityEngine.UI
{
    public partial class GridLayoutGroup : Behaviour
    {
        public Vector2 spacing;
    }
}
