// Stand-in for Unity UI's GridLayoutGroup: no layout pass; spacing, cell size and constraint are
// kept as state.
namespace UnityEngine.UI
{
    public partial class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 spacing;
        public Vector2 cellSize = new Vector2(100, 100);
        public Constraint constraint;
        public int constraintCount = 2;
    }
}
