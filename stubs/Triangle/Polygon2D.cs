// Stand-in for the Triangle library: a triangulation, the loop's vertices then the hole's.
using UnityEngine;

public class Polygon2D {
    public Vector2[] vertices;
    // Index triples into vertices, each wound clockwise (Unity's front face).
    public int[] triangles;
}
