/*
 * Builds a flat mesh of a band that traces a regular polygon with numSides sides of unit length.
 * MakeMesh sets the polygon corners first, since radius and apothem are shared fields the later
 * steps read. It then scales the corners inward and outward into two similar polygons and
 * triangulates the area between them, with the inner one as a hole. Each resulting triangle
 * becomes mesh data with a flat normal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class OutlineMaker : MonoBehaviour
{
    public int numSides;
    Vector2[] vertices;
    Vector2[] offsetVerts, outlineVerts;
    
    const float offset = .07f;
    const float outlineThickness = .065f;

    float radius, apothem;
    float offsetApothem;


    public float SideLength {
        get {
            // For n sides the side length is 2r·sin(π/n); for example, n = 4 and r ≈ 0.707 give a
            // length of 1.
            return radius * 2 * Mathf.Sin(Mathf.PI / numSides);
        }
        set {
            radius = value / (2 * Mathf.Sin(Mathf.PI / numSides));
        }
    }

    public Mesh MakeMesh() {
        MakeVertices();
        // This is the distance from the centre to the midpoint of the first edge, which is
        // r·cos(π/n); for a unit square it is 0.5.
        apothem = ((vertices[0] + vertices[1]) / 2).magnitude;
        offsetApothem = apothem - offset - outlineThickness / 2;

        MakeOffsetVertices();
        MakeOutlineVertices();

        List<Vector2> verts = new List<Vector2>();
        List<Vector2> hole = new List<Vector2>();
        foreach(Vector2 v in outlineVerts)
            verts.Add(v);
        foreach(Vector2 v in offsetVerts)
            hole.Add(v);

        PSLG pslg = new PSLG();
        pslg.AddVertexLoop(verts);
        pslg.AddHole(hole);
        TriangleAPI t = new TriangleAPI();
        Polygon2D p2d = t.Triangulate(pslg);

        MeshBuilder m = new MeshBuilder();
        for(int i = 0; i < p2d.triangles.Length; i += 3) {
            int[] tri = {p2d.triangles[i], p2d.triangles[i + 1], p2d.triangles[i + 2]};
            Vector3[] verts3 = {p2d.vertices[tri[0]], p2d.vertices[tri[1]], p2d.vertices[tri[2]]};
            Vector3 n = new Plane(verts3[0], verts3[1], verts3[2]).normal;
            Vector3[] normals = {n, n, n};
            // The UVs are the vertex x and y positions themselves.
            Vector2[] uvs = {verts3[0], verts3[1], verts3[2]};
            m.AddTriangleToMesh(verts3, normals, uvs);
        }
        return m.Build();
    }

    void MakeVertices() {
        if(numSides < 3) {
            print("error");
            return;
        }
        SideLength = 1;
        vertices = new Vector2[numSides];

        float angle = 360f / numSides;
        // An even count starts half a step around, so a square starts at 45° and puts an edge at
        // the top, while an odd count puts a corner at 0°.
        float startingAngle = ((numSides + 1) % 2) * angle / 2f;
        for(int i = 0; i < numSides; i++) {
            float a = startingAngle + i * angle;
            vertices[i] = VectorFromAngle(a) * radius;
        }
    }

    void MakeOffsetVertices() {
        // Scaling the corner radius by the apothem ratio keeps every edge parallel to the original
        // polygon's edges.
        float offsetRadius = offsetApothem / apothem * vertices[ 0 ].magnitude;
        offsetVerts = new Vector2[vertices.Length];
        for(int i = 0; i < vertices.Length; i++)
            offsetVerts[i] = vertices[i].normalized * offsetRadius;
    }

    void MakeOutlineVertices() {
        outlineVerts = new Vector2[vertices.Length];
        float offsetRadius = vertices[ 0 ].magnitude;
        float outlineApothem = apothem - offset + outlineThickness / 2;
        float outlineRadius = outlineApothem / apothem * offsetRadius;
        for(int i = 0; i < vertices.Length; i++)
            outlineVerts[i] = vertices[i].normalized * outlineRadius;
    }

    Vector2 VectorFromAngle(float a) {
        a *= Mathf.Deg2Rad;
        // Sine drives x and cosine drives y, so 0° points along +y and angles turn clockwise.
        return new Vector2(Mathf.Sin(a), Mathf.Cos(a));
    }
}
