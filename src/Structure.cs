/*
 * Clicking this object's collider passes its transform to MeshTriangulator.Triangulate.
 */
using UnityEngine;

public class Structure : MonoBehaviour
{
    private void OnMouseDown()
    {
        MeshTriangulator.Triangulate(transform);
    }
}
