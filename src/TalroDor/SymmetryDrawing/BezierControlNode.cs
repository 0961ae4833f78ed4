using UnityEngine;

namespace TalroDor.SymmetryDrawing
{
    /// <summary>A control point of a BezierNode (a child of it), drawn in its colour in the editor.</summary>
    public class BezierControlNode : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
