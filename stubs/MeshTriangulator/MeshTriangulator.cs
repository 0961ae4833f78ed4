// Stand-in for the mesh-splitting tool that Structure calls: the object's mesh is broken into one
// child piece a triangle, each with its own mesh and a rigidbody, and the whole renderer is hidden.
using UnityEngine;

public static class MeshTriangulator
{
    public static void Triangulate(Transform target)
    {
        var filter = target.GetComponent<MeshFilter>();
        if (filter == null || filter.sharedMesh == null) return;
        Mesh mesh = filter.sharedMesh;
        for (int i = 0; i + 2 < mesh.triangles.Length; i += 3)
        {
            var piece = new GameObject(target.name + " piece " + i / 3);
            piece.transform.SetParent(target, false);
            var part = new Mesh { vertices = new[] { mesh.vertices[mesh.triangles[i]], mesh.vertices[mesh.triangles[i + 1]], mesh.vertices[mesh.triangles[i + 2]] }, triangles = new[] { 0, 1, 2 } };
            part.RecalculateBounds();
            piece.AddComponent<MeshFilter>().sharedMesh = part;
            piece.AddComponent<MeshRenderer>();
            piece.AddComponent<Rigidbody>();
        }
        var renderer = target.GetComponent<MeshRenderer>();
        if (renderer != null) renderer.enabled = false;
    }
}
