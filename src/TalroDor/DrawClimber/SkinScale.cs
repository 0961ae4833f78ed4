/*
 * Component exposing a single public scale value, 1.25 by default.
 */
using UnityEngine;

namespace TalroDor.DrawClimber
{
    public class SkinScale : MonoBehaviour
    {
        public float scale = 1.25f;
    }
}
