namespace TalroDor.SymmetryDrawing
{
    /// <summary>How a BezierNode's two control points move together.</summary>
    public enum NodeType
    {
        Free,
        Mirrored
    }
}
