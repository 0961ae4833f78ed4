using System;
using UnityEngine;

namespace TalroDor.Internal.Spline
{
    /// <summary>
    /// A point the spline passes through. Direction is the control point the curve leaves the node
    /// towards; the curve arrives through its mirror. Up orients the meshes bent along the spline.
    /// </summary>
    [Serializable]
    public class SplineNode
    {
        [SerializeField] private Vector3 position;
        [SerializeField] private Vector3 direction;
        [SerializeField] private Vector3 up = Vector3.up;

        public Vector3 Position { get => position; set => position = value; }
        public Vector3 Direction { get => direction; set => direction = value; }
        public Vector3 Up { get => up; set => up = value; }

        private SplineNode() { }

        public SplineNode(Vector3 position, Vector3 direction)
        {
            this.position = position;
            this.direction = direction;
        }
    }
}
