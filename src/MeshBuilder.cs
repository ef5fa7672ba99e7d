using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects triangles one at a time, each with its own three vertices, and builds a Mesh.
/// </summary>
public class MeshBuilder {
    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector3> normals = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<int> triangles = new List<int>();

    public void AddTriangleToMesh(Vector3[] verts, Vector3[] normals, Vector2[] uvs) {
        for (int i = 0; i < 3; i++) {
            triangles.Add(vertices.Count);
            vertices.Add(verts[i]);
            this.normals.Add(normals[i]);
            this.uvs.Add(uvs[i]);
        }
    }

    public Mesh Build() {
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.normals = normals.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = triangles.ToArray();
        return mesh;
    }
}
