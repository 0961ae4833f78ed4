/*
 * Marks one node of a Bézier chain and draws its handles in the Scene view. Awake takes the first
 * and last BezierControlNode in its hierarchy as controlPointStart and controlPointEnd, so with a
 * single control node both refer to the same one. OnDrawGizmos draws a line to each control node
 * in that node's color and a white sphere of radius 0.35 at the node.
 */
using UnityEngine;
using DG.Tweening;


namespace TalroDor.SymmetryDrawing
{
    [ExecuteInEditMode]
    public class BezierNode : MonoBehaviour
    {
        bool nodeTypeChanged = false;
        public NodeType nodeType;

        public BezierControlNode controlPointStart;
        public BezierControlNode controlPointEnd;

        Vector3 lastPosition = new Vector3();

        Vector3 lastStartPosition = new Vector3();
        Vector3 lastEndPosition = new Vector3();

        Vector3 A;
        Vector3 B;
        Vector3 C;

        void NodeTypeValueChanged()
        {
            nodeTypeChanged = true;
        }

        void Awake()
        {
            lastPosition = transform.position;

            BezierControlNode[] bc = GetComponentsInChildren<BezierControlNode>();

            if (bc.Length > 0)
            {
                controlPointStart = bc[0];
                controlPointEnd = bc[bc.Length - 1];
            }

            lastStartPosition = controlPointStart.transform.position;
            lastEndPosition = controlPointEnd.transform.position;
        }

        void OnDrawGizmos()
        {
            A = transform.position;
            B = controlPointStart.transform.position;
            C = controlPointEnd.transform.position;

            Gizmos.color = controlPointStart.color;
            Gizmos.DrawLine(A, B);

            Gizmos.color = controlPointEnd.color;
            Gizmos.DrawLine(A, C);

            Gizmos.color = Color.white;
            Gizmos.DrawSphere(A, 0.35f);
        }
    }

    /// <summary>
    /// An empty PropertyAttribute that carries no data and only tags the fields it is placed on.
    /// </summary>
    public class DraggablePoint : PropertyAttribute { }
}
