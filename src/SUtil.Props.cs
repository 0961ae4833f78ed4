/*
 * Bounds a velocity for the level props: a vector longer than max is cut down to max (0 stops it).
 */
using UnityEngine;

public static partial class SUtil
{
    public static Vector3 born(Vector3 v, float max) => Vector3.ClampMagnitude(v, max);
}
