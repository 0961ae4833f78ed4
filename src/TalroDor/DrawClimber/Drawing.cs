/*
 * Serializable data holding a drawing's 2D points and its length.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.DrawClimber
{
    [System.Serializable]
    public class Drawing
    {
        [SerializeField] public List<Vector2> drawingPoints;
        [SerializeField] public float drawingLength;
    }
}
